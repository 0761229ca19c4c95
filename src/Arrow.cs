/*
 * Holds an int state. Only while the state equals FREE does the arrow turn each frame to point
 * along its Rigidbody2D velocity.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
    public static readonly int ORIGIN = 0;
    public static readonly int POINT = 1;
    public static readonly int FREE = 2;
    public static readonly int OVER = 3;
    private int state;

	// Use this for initialization
	void Start () {
        state = Arrow.ORIGIN;
	}
	
	// Update is called once per frame
	void Update () {
        if(state == Arrow.FREE)
        {
            Vector2 v = GetComponent<Rigidbody2D>().velocity;
            // A velocity of (1, 1) gives 45°, and (−1, 0) gives 180°.
            float z = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(z, Vector3.forward);
        }
	}

    public void setState(int state)
    {
        this.state = state;
    }
}
