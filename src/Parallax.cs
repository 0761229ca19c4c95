/*
 * Moves a cloud or background layer left at its speed, in world units a second, while it plays.
 */
using UnityEngine;

public class Parallax : MonoBehaviour {

	private float velocity;
	private bool playing;

	void Update () {
		if (playing) {
			transform.position = transform.position - new Vector3 (velocity * Time.deltaTime, 0, 0);
		}
	}

	public void setVelocity (float velocity) {
		this.velocity = velocity;
	}

	public void stop () {
		playing = false;
	}

	public void play () {
		playing = true;
	}
}
