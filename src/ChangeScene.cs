/*
 * Turns this object into a UI button that loads sceneName, adding a Button if there is none. With
 * a fade, it makes a copy of the given FadeTransition and tells it to load the scene once the
 * screen is fully covered, so the click only starts the fade. Without a fade, the click loads the
 * scene at once. The optional sound plays on the same click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeScene : MonoBehaviour
{
	public string sceneName;

    public bool hasFadeTransition;
    public FadeTransition fade;

    public AudioClip sound;

    private AudioSource audio;
    private Button button;

	// Use this for initialization
	void Start () {
        button = GetComponent<Button>();
        if(!button)
        {
            gameObject.AddComponent<Button>();
            button = GetComponent<Button>();
        }
        

        if(hasFadeTransition)
        {
            fade = fade ? fade.GetComponent<FadeTransition>() : null;

            if(!fade) { 
                Debug.LogError("Add FadeTransition obj, or unselect hasFadeTransition");
            } else {
                fade = Instantiate(fade, fade.transform.position, Quaternion.identity);
                fade.onFadeOut(LoadScene); 
                button.onClick.AddListener(() => { fade.BeginFade(); if(sound!= null) audio.Play(); });
            }

             
        } else {
			button.onClick.AddListener(() => { LoadScene(); if(sound!= null) audio.Play(); });
        }
        

        // The source is created after the listeners are added but before any click can happen, so
        // they find it set.
        if(sound != null)
        {
            audio = gameObject.AddComponent<AudioSource>();
            audio.clip = sound;  
        }
        
        
	}

	public void LoadScene() {
		Application.LoadLevel(sceneName);
    }
}
