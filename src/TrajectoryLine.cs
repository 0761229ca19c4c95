/*
 * Implements a slingshot launch. The object stays frozen until a touch begins anywhere (InScreen)
 * or on the object or extra area (InObject); while held, an aim point is computed, its angle
 * reported and, optionally, sprites are laid along a predicted path. Releasing frees the body with
 * a velocity of fireStrength times the vector to the midpoint between object and aim point. Six
 * seconds, or leaving the left, right or bottom of the screen, ends the shot, which destroys the
 * object or, with restart set, returns it to its start pose.
 */
using UnityEngine;

public class TrajectoryLine : MonoBehaviour {

	public delegate void RotationCallback (float rotation);
	public delegate void TrajectoryLineCallback ();
	public delegate void CollisionCallback (Collider2D collider);

	protected RotationCallback doRotationCallback;
	protected CollisionCallback doCollision;
	protected TrajectoryLineCallback doRestart;
	protected TrajectoryLineCallback doFree;
	protected TrajectoryLineCallback doTouch;
	/// <summary>
	/// Number of path sprites and simulated points; segmentScale is recomputed from the aim
	/// distance on each aim update.
	/// </summary>
	private int segmentCount = 15;
	private float segmentScale = 0.5f;
	public float fireStrength = 2.5f;
	/// <summary>
	/// Update accepts input only in ORIGIN and POINT; above FREE it only hides the path sprites.
	/// </summary>
	private int state;
	public static readonly int ORIGIN = 0;
	public static readonly int POINT = 1;
	public static readonly int FREE = 2;
	public static readonly int OVER = 3;
	/// <summary>
	/// CAPTURE is never assigned here; setState lets other code set it.
	/// </summary>
	public static readonly int CAPTURE = 4;
	public enum TrajectoryType{
		InObject,
		InScreen
	}
	public enum TrajectoryOrientation{
		Any,
		Left,
		Right
	}
	private float distance;
	private float timeInitFreedom;
	private float angle;
	public TrajectoryType trajectoryType;
	public TrajectoryOrientation trajectoryOrientation;
	public bool restart;
	public bool hasTrajectoryLine;
	public Sprite trajectorySprite;
	public GameObject extraTouchArea;

	/// <summary>
	/// Local position and rotation recorded in Awake and restored on restart.
	/// </summary>
	private Vector2 initPosition;
	private Quaternion initRotation;
	/// <summary>
	/// Midpoint between the object and the aim point; the launch velocity is this point minus the
	/// object's position, times fireStrength.
	/// </summary>
	private Vector3 slingshotMiddleVector;
	private Collider _hitObject;
	private GameObject[] trajectory_sprites;
	private RaycastHit2D touchHit;
	private bool isGameObjectTouched;
	private Vector2 tmpTouchPosition;
	private bool hasExtraTouchArea;

	void Awake() {
		// If a path is wanted without a sprite, Awake returns before recording the start pose.
		if(hasTrajectoryLine && trajectorySprite == null) {
			Debug.LogError("No Trajectory Sprite available");
			return;
		}
		initRotation = transform.localRotation;
		initPosition = transform.localPosition;
		isGameObjectTouched = false;
	}

	void Start () {
		// Frozen in X, Y and rotation until released, so gravity has no effect before launch.
		GetComponent<Rigidbody2D> ().gravityScale = 1.0f;
		GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;

		// One template object holding the sprite is cloned segmentCount times and then destroyed;
		// the clones start hidden.
		GameObject prefabSampleSprite = new GameObject ();
		SpriteRenderer prefabSprite = prefabSampleSprite.AddComponent<SpriteRenderer> ();
		prefabSprite.sprite = trajectorySprite;

		trajectory_sprites = new GameObject[segmentCount];
		for (int i = 0; i < segmentCount; i++) {
			trajectory_sprites [i] = Instantiate (prefabSampleSprite, new Vector3 (i, 1, 0), Quaternion.identity);
			trajectory_sprites [i].SetActive (false);
		}
		Destroy (prefabSampleSprite);

		hasExtraTouchArea = extraTouchArea != null;
	}

	void Update () {

		if (state < FREE) {
			foreach (Touch touch in Input.touches) {
				if (touch.fingerId == 0) {
					HandleTouch (touch.fingerId, Camera.main.ScreenToWorldPoint (touch.position), touch.phase);
				}
			}
			if (Application.platform == RuntimePlatform.WindowsEditor 
				|| Application.platform == RuntimePlatform.OSXEditor) {
				if (Input.GetMouseButtonDown (0)) {
					HandleTouch (10, Camera.main.ScreenToWorldPoint (Input.mousePosition), TouchPhase.Began);
				}
				if (Input.GetMouseButton (0)) {
					HandleTouch (10, Camera.main.ScreenToWorldPoint (Input.mousePosition), TouchPhase.Moved);
				}
				if (Input.GetMouseButtonUp (0)) {
					HandleTouch (10, Camera.main.ScreenToWorldPoint (Input.mousePosition), TouchPhase.Ended);
				}
			}
		} else if (state == FREE) {
			// A free shot ends after 6 s, or once its center is past the left, right or bottom
			// screen edge; leaving through the top does not end it.
			float diff = Time.time - timeInitFreedom;
			if (diff > 6.0) {
				stateOver ();
			}

			Vector3 screenPosition = Camera.main.WorldToScreenPoint (transform.position);
			if (screenPosition.x > Screen.width || screenPosition.x < 0 || screenPosition.y < 0) {
				stateOver ();
			}
		} else if (hasTrajectoryLine) {
			hiddenBallGuide ();
		}
	}

	void OnTriggerEnter2D(Collider2D collider) {
		if (doCollision != null) {
			doCollision (collider);
		}
	}

	/// <summary>
	/// Without restart the object is destroyed; with restart it is refrozen, moved back to its
	/// recorded pose and stopped, ready for another touch.
	/// </summary>
	private void stateOver () {
		if (!restart) {
			state = OVER;
			Destroy (gameObject);
		} else {
			state = ORIGIN;

			GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
			transform.localPosition = initPosition;
			transform.localRotation = initRotation;

			GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			GetComponent<Rigidbody2D> ().angularVelocity = 0;
			GetComponent<Rigidbody2D> ().isKinematic = false;

			if (doRestart != null) {
				doRestart ();
			}
		}
		if (hasTrajectoryLine) {
			hiddenBallGuide ();
		}
	}

	/// <summary>
	/// Began opens aiming; Ended launches only if aiming was open and then sets FREE, so the
	/// trailing recompute is skipped. While in POINT, including the frame aiming opens, the aim and
	/// path are recomputed from the current touch.
	/// </summary>
	private void HandleTouch(int touchFingerId, Vector2 touchPosition, TouchPhase touchPhase) {
		switch (touchPhase) {
		case TouchPhase.Began: {
				bool open = false;
				if (trajectoryType == TrajectoryType.InScreen) {
					open = true;
				} else if (trajectoryType == TrajectoryType.InObject) {
					touchHit = Physics2D.Raycast (touchPosition, Vector2.zero);
					// The hit test compares names, so any object sharing this object's name also
					// opens aiming.
					open = touchHit && touchHit.transform.gameObject.name == gameObject.name;
					if (!open && hasExtraTouchArea) {
						open = touchHit && touchHit.transform.gameObject.name == extraTouchArea.name;
					}
				}
				if (open) {
					state = POINT;
					if (doTouch != null) {
						doTouch ();
					}
					if (hasTrajectoryLine) {
						for (int i = 0; i < segmentCount; i++) {
							trajectory_sprites [i].SetActive (true);
						}
					}
				}
				break;
			}
		case TouchPhase.Moved: {
				break;
			}
		case TouchPhase.Ended: {
				if (state == POINT) {
					GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.None;
					if (doFree != null) {
						doFree ();
					}
					state = FREE;
					timeInitFreedom = Time.time;
					// The velocity is half the object-to-aim vector times fireStrength: an aim
					// point 8 units to the right gives, with 2.5, a speed of 10 to the right.
					Vector3 TrajectoryVector = slingshotMiddleVector - transform.position;
					GetComponent<Rigidbody2D> ().velocity = new Vector2 (TrajectoryVector.x, TrajectoryVector.y) * fireStrength;
				}
				break;
			}
		}
		if (state == POINT) {
			calculateTrajectory (touchPosition);
			if (hasTrajectoryLine) {
				simulatePath ();
			}
		}
	}

	/// <summary>
	/// InScreen clamps the touch X to at least the object's X and raises it by 14. InObject keeps
	/// the touch at least 0.5 on the allowed side, then mirrors it through the object and scales by
	/// 4, like pulling back a slingshot: object at (0,0) and touch at (-1,-0.5) give aim (4,2).
	/// </summary>
	private void calculateTrajectory(Vector2 touchPosition) {
		if (trajectoryType == TrajectoryType.InScreen) {
			if (touchPosition.x < transform.position.x) {
				touchPosition.x = transform.position.x;
			}
			tmpTouchPosition.x = touchPosition.x;
			tmpTouchPosition.y = touchPosition.y + 14;
		} else if (trajectoryType == TrajectoryType.InObject) {
			if (trajectoryOrientation == TrajectoryOrientation.Right && (touchPosition.x + 0.5f) > transform.position.x) {
				touchPosition.x = transform.position.x - 0.5f;
			} else if (trajectoryOrientation == TrajectoryOrientation.Left && (touchPosition.x - 0.5f) < transform.position.x) {
				touchPosition.x = transform.position.x + 0.5f;
			} else if (trajectoryOrientation == TrajectoryOrientation.Any) {
				if ((touchPosition.x + 0.5f) > transform.position.x && touchPosition.x < transform.position.x) {
					touchPosition.x = transform.position.x - 0.5f;
				} else if ((touchPosition.x - 0.5f) < transform.position.x && touchPosition.x > transform.position.x) {
					touchPosition.x = transform.position.x + 0.5f;
				}
			}
			tmpTouchPosition.x = transform.position.x + (transform.position.x - touchPosition.x) * 4;
			tmpTouchPosition.y = transform.position.y + (transform.position.y - touchPosition.y) * 4;
		} else {
			Debug.LogError ("Select trajectory type");
		}
		// Distance to the aim point shifted 3 units right sets the path length, split evenly over
		// segmentCount; a distance of 15 gives segments of 1.
		distance = Vector2.Distance (transform.position, new Vector2 (tmpTouchPosition.x + 3, tmpTouchPosition.y));

		segmentScale = distance / segmentCount;

		slingshotMiddleVector = new Vector3 ((transform.position.x + tmpTouchPosition.x) / 2, (transform.position.y + tmpTouchPosition.y) / 2, 0);

		// Angle of the aim point from the object in degrees, counterclockwise from +X, passed to
		// the rotation callback.
		angle = Mathf.Atan2 (tmpTouchPosition.y - transform.position.y, tmpTouchPosition.x - transform.position.x) * Mathf.Rad2Deg;
		changeAngle (angle);
	}

	/// <summary>
	/// Steps the launch velocity so each step covers about segmentScale units, adding gravity per
	/// step. Raycasts use 3D Physics, so only 3D colliders bend the predicted path; on a hit the
	/// point stops at the hit and the velocity is reflected about the surface normal.
	/// </summary>
	private void simulatePath () {
		// simulate path
		Vector3[] segments = new Vector3[segmentCount];
		segments [0] = transform.position;
		Vector3 TrajectoryVector = slingshotMiddleVector - transform.position;
		Vector3 segVelocity = (new Vector2 (TrajectoryVector.x, TrajectoryVector.y)) * fireStrength;
		_hitObject = null;

		for (int i = 1; i < segmentCount; i++) {
			// A zero velocity would divide by zero, so the step time falls back to 0 and the point
			// stays put.
			float timeLapse = segVelocity.sqrMagnitude != 0 ? segmentScale / segVelocity.magnitude : 0;
			segVelocity = segVelocity + Physics.gravity * timeLapse;

			RaycastHit hit;
			if (Physics.Raycast (segments [i - 1], segVelocity, out hit, segmentScale)) {
				_hitObject = hit.collider;
				// Hit something
				segments [i] = segments [i - 1] + segVelocity.normalized * hit.distance;
				segVelocity -= Physics.gravity * (segmentScale - hit.distance) / segVelocity.magnitude;
				segVelocity = Vector3.Reflect (segVelocity, hit.normal);
			} else {
				segments [i] = segments [i - 1] + segVelocity * timeLapse;
			}
		}
		for (int i = 0; i < segmentCount; i++) {
			trajectory_sprites [i].transform.position = segments [i];
		}
	}

	private void changeAngle(float angle) {
		if (doRotationCallback != null) {
			doRotationCallback (angle);
		}
	}

	private void hiddenBallGuide () {
		for (int i = 0; i < segmentCount; i++) {
			trajectory_sprites [i].SetActive (false);
		}
	}

	/// <summary>
	/// Stops physics from moving or rotating the body; a restart in stateOver clears isKinematic
	/// again.
	/// </summary>
	public void freeze(){
		GetComponent<Rigidbody2D> ().isKinematic = true;
		GetComponent<Rigidbody2D> ().freezeRotation = true;
	}

	/// <summary>
	/// Lets other code set any state, such as FREE or above to stop input handling.
	/// </summary>
	public void setState(int state){
		this.state = state;
	}

	/// <summary>
	/// Ends the current shot at once, with the same destroy or reset behavior as a timeout.
	/// </summary>
	public void forzeOver(){
		stateOver ();
	}

	/// <summary>
	/// Each registration replaces the previous callback of that kind.
	/// </summary>
	public void addActionOnRotation(RotationCallback doRotationCallback){
		this.doRotationCallback = doRotationCallback;
	}

	public void addDoRestart(TrajectoryLineCallback doRestart){
		this.doRestart = doRestart;
	}
	public void addDoFree(TrajectoryLineCallback doFree){
		this.doFree = doFree;
	}
	public void addDoCollision(CollisionCallback doCollision){
		this.doCollision = doCollision;
	}
	public void addDoTouch(TrajectoryLineCallback doTouch){
		this.doTouch = doTouch;
	}
}
