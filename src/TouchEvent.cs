/*
 * Makes a sprite act as a button. Each frame it feeds the first finger's touches, or the left
 * mouse button in the editor, into a 2D raycast at the pointer. When the ray hits an object with
 * this object's name, the pressed flag goes on, and on the first frame of a press it plays the
 * clip and calls the one registered callback. Releasing or sliding off clears the flag, so sliding
 * back on counts as a new press. With scaleInTouch, a smaller hidden copy of the sprite replaces
 * the original while it is pressed.
 */
using System;
using UnityEngine;

public class TouchEvent : MonoBehaviour
{
    public delegate void TouchEventCallback();
    protected TouchEventCallback isTouchedCallback;

    public AudioClip touchAudio;
    public bool scaleInTouch;
	[Range(0.9f, 1f)]
	public float scaleImagePush = 0.975f;

    private RaycastHit2D touchOn;
    private AudioSource audio;
    private bool isTouched;
    
    private Vector3 originalScale;
    private Vector3 pushScale;
    private GameObject pushImage;

	void Start(){
		
        // The AudioSource is added at run time, so the object needs none of its own.
        audio = gameObject.AddComponent<AudioSource>();
        audio.clip = touchAudio;

		if(scaleInTouch)
        {
            originalScale = gameObject.transform.localScale;
            pushScale = originalScale * 0.99f;

            // The copy is a sibling under the same parent and needs a SpriteRenderer on this
            // object; at the default 0.975, a scale of 2 becomes 1.95.
            pushImage = new GameObject();
            pushImage.transform.parent = gameObject.transform.parent;
            pushImage.AddComponent<SpriteRenderer>();
            pushImage.GetComponent<SpriteRenderer>().sprite = gameObject.GetComponent<SpriteRenderer>().sprite;
            pushImage.transform.position = transform.position;
		    pushImage.transform.rotation = transform.rotation;
            pushImage.transform.localScale = transform.localScale * scaleImagePush;
            pushImage.name = transform.name + "_small";

            pushImage.GetComponent<SpriteRenderer>().enabled = false; 
        } 
	}
	
	void Update () {
		foreach (var touch in Input.touches)
        {
            if (touch.fingerId == 0)
            {
                HandleTouch(touch.fingerId, Camera.main.ScreenToWorldPoint(touch.position), touch.phase);
            }
        }

        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            // On the first mouse frame both the down and held checks pass, so Began and Moved both
            // arrive; the latched flag keeps this to one sound and one callback.
            if (Input.GetMouseButtonDown(0))
            {
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Began);
            }
            if (Input.GetMouseButton(0))
            {
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Moved);
            }
            if (Input.GetMouseButtonUp(0))
            {
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Ended);
            }
        }

        if(scaleInTouch)
        {
            if(isTouched)
            {
                gameObject.GetComponent<SpriteRenderer>().enabled = false;
                pushImage.GetComponent<SpriteRenderer>().enabled = true;
            } else {
                gameObject.GetComponent<SpriteRenderer>().enabled = true;
                pushImage.GetComponent<SpriteRenderer>().enabled = false;
            }
        }
	}

    void HandleTouch(int touchFingerId, Vector2 touchPosition, TouchPhase touchPhase)
    {
        switch (touchPhase)
        {
            case TouchPhase.Began:
                buttonIsTouched(touchPosition);
                break;
            case TouchPhase.Moved:
                buttonIsTouched(touchPosition);
                break;
            case TouchPhase.Ended:
                isTouched = false;
                break;
        }
    }

    void buttonIsTouched(Vector2 touchPosition) {
        // With a zero direction the ray returns the collider under the point, so the object needs
        // a Collider2D.
        touchOn = Physics2D.Raycast(touchPosition, Vector2.zero);

        // Matching by name means another object with the same name also counts as this button.
        if(touchOn && touchOn.transform.gameObject.name == gameObject.name) {
            if(!isTouched) {
                audio.Stop();
                audio.Play();

                if(isTouchedCallback != null)
                {
                    isTouchedCallback();
                }
            }
            
            isTouched = true;
        } else {
            isTouched = false;
        }
    }

    public void onIsTouched(TouchEventCallback isTouchedCallback)
    {
        this.isTouchedCallback = isTouchedCallback;
    }
}
