/*
 * Gives the ball normal gravity at Start and plays its AudioSource when it hits an object named
 * Ground with a relative speed above 2.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

    private readonly int ORIGIN = 0;
    private readonly int POINT = 1;
    private readonly int FREE = 2;
    private readonly int OVER = 3;
    private readonly int CAPTURE = 4;
    public int state;
    
    private AudioSource bounceSound;

	// Use this for initialization
	void Awake () {
                
        bounceSound = GetComponent<AudioSource>();
        if(!bounceSound)
        {
            Debug.LogError("No Bounce Sound available");
        }

    }

	void Start () {
        GetComponent<Rigidbody2D>().gravityScale = 1.0f;
	}
	
	// Update is called once per frame
	void Update () {
        
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Slow contacts, such as rolling or resting on the ground, stay silent because their
        // relative speed is at most 2.
        if (coll.relativeVelocity.magnitude > 2 && coll.gameObject.name == "Ground")
        {
            bounceSound.Play();
        }
    }
}
