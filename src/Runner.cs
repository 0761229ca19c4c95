/*
 * Runs a side-scrolling runner. Start clones a sample block into a fixed pool, reads lane heights
 * from marker objects, and stays in INIT until the first tap resumes the paused block tweens and
 * parallax layers. While running, Update pulls idle blocks from the pool and tweens them leftward
 * at runnerVelocity, and each block returns idle to the right edge when its tween completes. In
 * jump mode the runner lands on blocks and may jump once in the air; in evade mode gravity is off
 * and touching a block ends play. Host code registers callbacks for game over, coin pickup and
 * each distance unit.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Runner : MonoBehaviour {

	public RunnerType runnerType;
	/// <summary>
	/// Parameterless callback type used for all three notifications the runner raises; each slot
	/// holds one callback.
	/// </summary>
	public delegate void RunnerCallback ();
	protected RunnerCallback gameOverCallback;
	protected RunnerCallback doBonusCallback;
	protected RunnerCallback doTraveledDistanceCallback;
	public enum RunnerType{
		RunnerJump,
		RunnerEvade
	}

	/// <summary>
	/// Game phase, compared against INIT, START and OVER; only START advances timers and spawns,
	/// and a tap in INIT starts play.
	/// </summary>
	private int state;
	private readonly int INIT = 0;
	private readonly int START = 1;
	private readonly int OVER = 2;

	/// <summary>
	/// Size of the block pool; generate never creates more, so at most this many blocks move at
	/// once.
	/// </summary>
	public int maxBlocksActives = 6;
	/// <summary>
	/// Seconds between block spawns; after each spawn the timer restarts at a random value in
	/// -0.2..0.2, so with 0.6 the gap varies from 0.4 to 0.8 s.
	/// </summary>
	public float blockTimeFrequency = 0.6f;
	/// <summary>
	/// World units per second that blocks travel; it also sets parallax speeds and the rate
	/// distance is counted.
	/// </summary>
	public float runnerVelocity = 8.9f;
	public Block sampleBlock;
	/// <summary>
	/// Scene objects whose Y positions become the lanes blocks spawn in; they are destroyed once
	/// read in Start.
	/// </summary>
	public GameObject[] markers;
	public float jumpForce = 100;
	public Block bonusImage;
	public GameObject[] bonusPositions;
	/// <summary>
	/// Seconds between coin spawns; the timer then restarts at a random value in -5..5, so with 8
	/// the next coin comes 3 to 13 s later.
	/// </summary>
	public float bonusFrequency = 8;
	public Parallax[] clouds;
	public Parallax[] backgrounds;
	public AudioClip jumpSound;
	public AudioClip coinSound;
	private AudioSource jumpAudio;
	private AudioSource coinAudio;

	private Block[] blocks;
	private Vehicle vehicle;
	private Vector2 bottomPosition;
	private float[] originYPositions;
	private float[] bonusYPositions;
	private float height;
	/// <summary>
	/// Prefix of each tween id; adding a block's name gives the id used to pause, play or kill that
	/// block's tween.
	/// </summary>
	private readonly String animationName = "runner_animation_";
	private float traveledDistance;
	/// <summary>
	/// Seconds accumulated toward the next unit of traveled distance.
	/// </summary>
	private float traveledDistanceDelta;
	private double timeLapse;
	private double bonusTimeLapse;
	/// <summary>
	/// Set when a jump is made in the air and cleared whenever the ground check succeeds, which
	/// limits the runner to one air jump.
	/// </summary>
	private bool doubleJump;
	private bool isGround;
	/// <summary>
	/// gravityScale read before evade mode zeroes it, so it can be restored when play starts.
	/// </summary>
	private float gravity;

	private void Start () {
		DOTween.Init();

		state = INIT;
		// Starting the timer at the full interval makes a block spawn on the first running frame.
		timeLapse = blockTimeFrequency;
		blocks = new Block[maxBlocksActives];
		vehicle = gameObject.GetComponent<Vehicle> ();
		gravity = GetComponent<Rigidbody2D> ().gravityScale;

		// The ground test mask and both collision hooks compare against this block's layer, so it
		// must be set to a layer other than Default.
		if (sampleBlock.gameObject.layer == 0) {
			Debug.LogError ("Select layer from Sample Block");
		}

		// In jump mode the pool is laid edge to edge from the left screen edge and set moving at
		// once, forming a first floor; block i starts i widths right of the edge, so with width 2
		// the fourth block starts 6 units in.
		if (runnerType == RunnerType.RunnerJump) {
			for (int i = 0; i < blocks.Length; i++) {
				blocks [i] = Instantiate (sampleBlock, sampleBlock.transform.position, sampleBlock.transform.rotation);
				blocks [i].name = "block_" + (i + 1);
				initInWorldBlock (blocks [i], i);
			}
			vehicle.addActionOnCollisionEnter2D (isVehicleGround);
		} else if (runnerType == RunnerType.RunnerEvade) {
			// In evade mode blocks start idle off the right edge, and the vehicle's gravity is
			// turned off so it only moves when tapped.
			for (int i = 0; i < blocks.Length; i++) {
				blocks [i] = Instantiate (sampleBlock, sampleBlock.transform.position, sampleBlock.transform.rotation);
				blocks [i].name = "block_" + (i + 1);
				reinitBlock (blocks [i]);
			}
			vehicle.addActionOnCollisionEnter2D (hitVehicle);
			GetComponent<Rigidbody2D> ().gravityScale = 0;
		}

		if (markers.Length == 0) {
			Debug.LogError ("Add markers with Y origin position");
		}

		originYPositions = new float[markers.Length];
		for (int i = 0; i < markers.Length; i++) {
			originYPositions [i] = markers [i].transform.position.y;
			Destroy (markers [i]);
		}

		bonusYPositions = new float[bonusPositions.Length];
		for (int i = 0; i < bonusPositions.Length; i++) {
			bonusYPositions [i] = bonusPositions [i].transform.position.y;
			Destroy (bonusPositions [i]);
		}

		if (!vehicle) {
			Debug.LogError ("No is vehicle");
		}

		// Replaces the prefab reference with a scene clone named "coin"; OnTriggerEnter2D
		// recognizes pickups by that name.
		bonusImage = Instantiate (bonusImage, bonusImage.transform.position, bonusImage.transform.rotation);
		bonusImage.name = "coin";
		reinitBlock (bonusImage);

		// Only Y of bottomPosition is updated later; height is half the collider height, so center
		// minus height is the bottom edge.
		bottomPosition = GetComponent<Collider2D> ().bounds.center;
		height = GetComponent<Collider2D>().bounds.size.y / 2;

		// Pauses the tweens started above so nothing scrolls until the first tap.
		stopBlocks (true);

		foreach (Parallax cloud in clouds) {
			cloud.setVelocity (runnerVelocity / 4);
		}

		// Each background layer moves slower than the one before: with runnerVelocity 8.9 the
		// first moves at 1.78, the second at 0.89, the third at about 0.59.
		int count = 0;
		foreach (Parallax background in backgrounds) {
			count++;
			background.setVelocity (runnerVelocity / (count * 5));
		}

		// Two separate AudioSources so a coin sound does not cut off a jump sound.
		jumpAudio = gameObject.AddComponent<AudioSource> ();
		jumpAudio.clip = jumpSound;

		coinAudio = gameObject.AddComponent<AudioSource> ();
		coinAudio.clip = coinSound;
	}

	void FixedUpdate () {
		if (runnerType == RunnerType.RunnerJump) {
			// Ground test: a circle of radius 0.25 at the collider's bottom edge, masked to the
			// block layer.
			bottomPosition.y = GetComponent<Collider2D> ().bounds.center.y - height;
			isGround = Physics2D.OverlapCircle (bottomPosition, 0.25f, 1 << sampleBlock.gameObject.layer);
			if (isGround) {
				doubleJump = false;
			}
		}
	}

	/// <summary>
	/// On pickup the coin's tween is killed without completing, so its OnComplete reset does not
	/// run and reinitBlock parks it idle instead.
	/// </summary>
	void OnTriggerEnter2D(Collider2D collider) {
		if (collider.gameObject.name == bonusImage.name) {
			DOTween.Kill (animationName + bonusImage.name, false);
			reinitBlock (bonusImage);
			coinAudio.Play ();
			if (doBonusCallback != null) {
				doBonusCallback ();
			}
		}
	}

	void Update () {
		if (state == START) {
			timeLapse += Time.deltaTime;
			if (timeLapse > blockTimeFrequency) {
				generate ();
				timeLapse = UnityEngine.Random.Range (-0.2f, 0.2f);
			}

			bonusTimeLapse += Time.deltaTime;
			if (bonusTimeLapse > bonusFrequency) {
				generateBonus ();
				bonusTimeLapse = UnityEngine.Random.Range (-5f, 5f);
			}

			traveledDistanceDelta += Time.deltaTime;
			// One distance unit per 10/runnerVelocity seconds, about 1.12 s at 8.9; time past the
			// threshold is dropped because the accumulator resets to zero.
			if (traveledDistanceDelta * runnerVelocity / 10 >= 1) {
				traveledDistanceDelta = 0;
				traveledDistance++;
				if (doTraveledDistanceCallback != null) {
					doTraveledDistanceCallback ();
				}
			}

			// Falling below the bottom of the screen ends the game; the check runs only in START,
			// so gameOver fires once.
			Vector2 runnerPosition = Camera.main.WorldToScreenPoint(transform.position);
			if (runnerPosition.y < 0) {
				gameOver ();
			}
		}

		// Only the first finger is handled; in the Windows or macOS editor the mouse acts as a
		// touch with id 10.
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
	}

	/// <summary>
	/// A tap starts play from INIT by resuming tweens and restoring gravity, and jumps during
	/// START; taps in OVER do nothing.
	/// </summary>
	private void HandleTouch(int touchFingerId, Vector2 touchPosition, TouchPhase touchPhase) {
		switch (touchPhase) {
		case TouchPhase.Began: {
				if (state == START) {
					jump ();
				} else if (state == INIT) {
					stopBlocks (false);
					GetComponent<Rigidbody2D> ().gravityScale = gravity;
					state = START;
				}
				break;
			}
		case TouchPhase.Moved: {
				break;
			}
		case TouchPhase.Ended: {
				break;
			}
		}
	}

	/// <summary>
	/// Activates the first idle block in pool order at a random lane; if all blocks are moving,
	/// nothing spawns this time. The integer Random.Range excludes its upper bound, so the index is
	/// always valid.
	/// </summary>
	private void generate () {
		foreach (Block block in blocks) {
			if (block.state == Block.INIT) {
				activeBlock (block, originYPositions [UnityEngine.Random.Range (0, originYPositions.Length)]);
				break;
			}
		}
	}

	private void generateBonus () {
		if (bonusImage.state == Block.INIT) {
			activeBlock (bonusImage, bonusYPositions [UnityEngine.Random.Range (0, bonusYPositions.Length)]);
		}
	}

	private void initInWorldBlock (Block block, int i) {
		Vector2 originPositionInWorld = Camera.main.ScreenToWorldPoint (Vector2.zero);
		Vector2 blockPositionInWorld = block.gameObject.transform.position;
		blockPositionInWorld.x = originPositionInWorld.x + block.getWidth () * i;
		block.gameObject.transform.position = blockPositionInWorld;
		moveBlock (block);
	}

	/// <summary>
	/// Marks the block idle and parks it one block width past the right screen edge at mid height,
	/// out of view until activeBlock gives it a lane.
	/// </summary>
	private void reinitBlock (Block block) {
		block.state = Block.INIT;
		Vector2 offset = new Vector2 (block.getWidth (), 0);
		Vector2 rightPositionInWorld = Camera.main.ScreenToWorldPoint (new Vector2 (Screen.width, Screen.height / 2));
		block.gameObject.transform.position = rightPositionInWorld + offset;
	}

	private void activeBlock (Block block, float positionY) {
		Vector2 blockPositionInWorld = block.gameObject.transform.position;
		blockPositionInWorld.y = positionY;
		block.gameObject.transform.position = blockPositionInWorld;
		moveBlock (block);
	}

	/// <summary>
	/// Tweens the block to half its width past the left edge so it fully leaves view; duration is
	/// distance over runnerVelocity, so every block moves at the same speed, e.g. from x 12 to -10
	/// at 8.9 takes about 2.47 s.
	/// </summary>
	private void moveBlock (Block block) {
		Vector2 blockPositionInWorld = block.gameObject.transform.position;
		Vector2 originPositionInWorld = Camera.main.ScreenToWorldPoint (new Vector2 (0, Screen.height / 2));
		float destinationPositionX = originPositionInWorld.x - block.getWidth () / 2;
		float animationTime = Mathf.Abs (blockPositionInWorld.x - destinationPositionX) / runnerVelocity;
		block.state = Block.MOVE;
		// The id lets stopBlocks and OnTriggerEnter2D reach this tween by name; on completion the
		// block is parked again.
		block.gameObject.transform.DOMoveX (destinationPositionX, animationTime).SetId (animationName + block.name).SetEase(Ease.Linear).OnComplete (() => {
			reinitBlock (block);
		});
	}

	private void jump () {
		if (runnerType == RunnerType.RunnerJump) {
			// On the ground any tap jumps; in the air one more jump is allowed and marks
			// doubleJump, so a third tap does nothing until the ground check clears it.
			if (isGround || !doubleJump) {
				GetComponent<Rigidbody2D> ().velocity = new Vector2 (GetComponent<Rigidbody2D> ().velocity.x, jumpForce);
				if (!doubleJump && !isGround) {
					doubleJump = true;
				}
				jumpAudio.Play();
			}
		} else if (runnerType == RunnerType.RunnerEvade) {
			// Evade mode has no jump limit; each tap resets the upward speed.
			GetComponent<Rigidbody2D> ().velocity = new Vector2 (GetComponent<Rigidbody2D> ().velocity.x, jumpForce);
			jumpAudio.Play();
		}
	}

	/// <summary>
	/// Collision hook for jump mode; FixedUpdate's overlap test also rewrites isGround each physics
	/// step.
	/// </summary>
	private void isVehicleGround (Collision2D collision2D){
		if (collision2D.gameObject.layer == sampleBlock.gameObject.layer) {
			isGround = true;
		}
	}

	/// <summary>
	/// Pauses or resumes, by id, every block and coin tween together with all parallax layers.
	/// </summary>
	private void stopBlocks (bool stop) {
		for (int i = 0; i < blocks.Length; i++) {
			if (stop) {
				DOTween.Pause (animationName + blocks [i].name);
			} else {
				DOTween.Play (animationName + blocks [i].name);
			}
		}
		if (stop) {
			DOTween.Pause (animationName + bonusImage.name);
			foreach (Parallax cloud in clouds) {
				cloud.stop ();
			}
			foreach (Parallax background in backgrounds) {
				background.stop ();
			}
		} else {
			DOTween.Play (animationName + bonusImage.name);
			foreach (Parallax cloud in clouds) {
				cloud.play ();
			}
			foreach (Parallax background in backgrounds) {
				background.play ();
			}
		}
	}

	private void gameOver () {
		state = OVER;

		if (gameOverCallback != null) {
			gameOverCallback ();
		}

		// Only jump mode freezes the scrolling on game over.
		if (runnerType == RunnerType.RunnerJump) {
			stopBlocks (true);
		}
	}	
	/// <summary>
	/// Evade-mode collision hook: hitting a block ends play and removes all body constraints so the
	/// vehicle can move and rotate freely.
	/// </summary>
	public void hitVehicle (Collision2D collision2D) {
		if (collision2D.gameObject.layer == sampleBlock.gameObject.layer) {
			state = OVER;

			if (gameOverCallback != null) {
				gameOverCallback ();
			}
			GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.None;
		}
	}

	/// <summary>
	/// traveledDistance only grows in steps of 1, so rounding returns the exact count.
	/// </summary>
	public int traveledDistanceTotal(){
		return Mathf.RoundToInt(traveledDistance);
	}

	/// <summary>
	/// Each setter stores one callback; calling it again replaces the previous one.
	/// </summary>
	public void onGameOver(RunnerCallback gameOverCallback){
		this.gameOverCallback = gameOverCallback;
	}

	public void onDoBonus(RunnerCallback doBonusCallback){
		this.doBonusCallback = doBonusCallback;
	}
	public void onTraveledDistance(RunnerCallback doTraveledDistanceCallback){
		this.doTraveledDistanceCallback = doTraveledDistanceCallback;
	}
}
