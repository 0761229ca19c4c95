/*
 * Draws a full-screen texture whose alpha rises from 0 to 1. When the texture is fully opaque, it
 * runs the registered callback once, then survives the scene load and fades back out before
 * destroying itself.
 */
using UnityEngine;
public class FadeTransition : MonoBehaviour
{
    public delegate void FadeOutCallback();
    protected FadeOutCallback fadeOutCallback;

	public float fadeSpeed = 0.8f;
	public Texture2D fadeOutTexture;

	private float alpha = 0.0f;
	private int drawDepth = -1000;
	private int fadeDir = 1;
	private GameObject curtain;

	private bool isActive;
	private bool isComplete;

	// Use this for initialization
	void Start () {
		// Starting inactive stops OnGUI from drawing until BeginFade turns the object on.
		gameObject.SetActive(false);
	}

    void Update()
    {
		if(alpha == 1.0f && isComplete == false) {
            // Keeps the curtain alive through the load that the callback starts; OnLevelWasLoaded
            // then reverses the direction so the new scene fades in.
            DontDestroyOnLoad(gameObject);
            
			if(fadeOutCallback != null)
            {
                fadeOutCallback();
            }
			isComplete = true;
        }

		if(alpha == 0.0f && isActive == true) {
            Destroy(gameObject);
        }
    }

	void OnGUI() {
		// Each OnGUI call adds fadeSpeed × deltaTime, for example 0.8 × 0.02 s = 0.016. The clamp
		// lets the exact 0 and 1 checks in Update be reached.
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		alpha = Mathf.Clamp01(alpha);

		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.depth = drawDepth;
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), fadeOutTexture);
	}

	public void BeginFade() {
		if(!isActive) { 
			gameObject.SetActive(true);
			isActive = true;
			alpha = 0.0f;
		}
	}

	void OnLevelWasLoaded() {
		fadeDir = -1;
	}

	public void onFadeOut(FadeOutCallback fadeOutCallback)
    {
        this.fadeOutCallback = fadeOutCallback;
    }
}
