/*
 * Runs a car in two modes. Outside game mode it spins idle until a tap on the object named
 * "saiche" or an image-tracking event calls Activition. Move then drives it forward along a loop
 * in local z and stops it at normalPos. In game mode, Control turns swipes on the first touch into
 * a change among three lanes or a jump. Turn and Jump animate that move over several frames while
 * moveLock blocks new input. GameMode and NormalMode switch modes, move changjing and broadcast
 * SetIsGame to the grandparent's hierarchy.
 */
using UnityEngine;
using ALSARIX.BLL;
using ALSARIX.Model;

public class RaceControl : Race ,ControlInterface {

	private Transform racing;
	private CharacterController controller;
	public float turnSpeed;
	private float xSpeed;
	private float globalScale;

	private bool moveLock;
	private Vector3 touchPosition;
	private float touchDeltaX;
	private float touchDeltaY;
	private RacingPos racingPos;
	private RacingTurn racingTurn;
	private float trunTime;

	private float speedTime;
	private float moveSpeed;
	public Transform changjing;
	public Transform normalPos;
	public Transform gamePos;
	public AudioClip engine_clip;
	public AudioClip run_clip;
	public AudioClip idle_clip;
	public AudioClip turn_clip;
	public AudioClip jump_clip;

	/// <summary>
	/// Lane the car is in: Lift at local x -0.2, Center at 0 and Right at 0.2, as set by Turn.
	/// </summary>
	private enum RacingPos{
		Lift,
		Center,
		Right,
	}
	/// <summary>
	/// Move in progress. Any value other than Idle keeps moveLock set until ResetTrun or Jump ends
	/// the move.
	/// </summary>
	private enum RacingTurn{
		Idle,
		LiftToCenter,
		CenterToLift,
		CenterToRight,
		RightToCenter,
		Jump,
	}

	/// <summary>
	/// Swipe result for the current touch event: "jump", "right", "lift" or empty.
	/// </summary>
	private string control = "";

	private DeviceOrientation lastOrientation;

	void Start () {
		InitRacing();
		InitControl();
    }

    public void ChangeImageFindEvent()
    {
        Activition();
    }

	public void InitControl(){
		this.gameObject.GetComponentInParent<ImageEvent> ().m_change = this;
	}

	public void InitRacing(){
		racing = transform;
		racingPos = RacingPos.Center;
		racingTurn = RacingTurn.Idle;
		moveLock = false;
		controller = racing.GetComponent<CharacterController> ();
		globalScale = racing.parent.parent.lossyScale.x / 100;
		isGame = false;
	}

    /// <summary>
    /// Restores the animation that matches the current mode each time the object is enabled again.
    /// </summary>
    private void OnEnable()
    {
		if (isGame) {
            this.GetComponent<Animation>().Play("run");
		}else if(moveLock){
            this.GetComponent<Animation>().Play("fadong");
        }else{
            this.GetComponent<Animation>().Play("xuanzhuan");
        }
    }

    void Update () {
		if (isGame) {
            this.GetComponent<AudioSource>().clip = engine_clip;
			// The engine sound stops while time is paused (timeScale 0) and restarts after.
			if (Time.timeScale != 0) {
                if (!this.GetComponent<AudioSource>().isPlaying) {
                    this.GetComponent<AudioSource>().Play();
				}
			} else {
                this.GetComponent<AudioSource>().Stop();
			}
			Control ();
		}else if(moveLock){
            this.GetComponent<AudioSource>().clip = run_clip;
            if (!this.GetComponent<AudioSource>().isPlaying)
            {
                this.GetComponent<AudioSource>().Play();
            }
			Move();
		}else{
            this.GetComponent<AudioSource>().clip = idle_clip;
            if (!this.GetComponent<AudioSource>().isPlaying)
            {
                this.GetComponent<AudioSource>().Play();
            }
            ShowRace();
        }
    
    }

    private void ShowRace()
    {
        if (!this.GetComponent<Animation>().isPlaying)
        {
            this.GetComponent<Animation>().Play("xuanzhuan");
        }
        if(Input.GetKeyDown(KeyCode.Mouse0)){
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray,out hit))
            {
                if ("saiche".Equals(hit.transform.name))
                {
                    Activition();
                }
            }
        }
    }

    public void Activition()
    {
        // Setting moveLock makes Update run Move instead of ShowRace. Resetting speedTime restarts
        // the 3 s speed ramp.
        this.GetComponent<Animation>().CrossFade("fadong");
        speedTime = 0;
        moveLock = true;
    }

	public void Move(){
		speedTime += Time.deltaTime;
		if (speedTime < 3) {
			// Speed ramps linearly from 0 to 100 over the first 3 s, e.g. 50 at 1.5 s. After that
			// it keeps its last value until a z band changes it.
			moveSpeed = Mathf.Lerp(0, 100, speedTime /3);
		}
        globalScale = racing.parent.parent.lossyScale.x / 100;
		racing.Translate (Vector3.forward * moveSpeed * Time.deltaTime * globalScale);
		// Past local z 1.6 the car wraps to (0, 0, -1.3) at speed 50.
		if (racing.localPosition.z >= 1.6f) {
			racing.localPosition = Vector3.forward *- 1.3f;
			moveSpeed = 50;
		}
		// Slows to 30 while approaching, between z -0.5 and -0.05.
		if (racing.localPosition.z >= -0.5f && racing.localPosition.z < -0.05f) {
			moveSpeed = 30;
		}
		// Inside the last 0.03 before z 0 the car snaps to normalPos, stops and unlocks, which
		// hands control back to ShowRace.
		if (racing.localPosition.z >= -0.03f && racing.localPosition.z < 0) {
			racing.position = normalPos.position;
            moveSpeed = 0;
            this.GetComponent<Animation>().Play("tingzhi");
			moveLock = false;
		}

	}

	private void Control(){
		// New swipes are read only when no move is in progress.
		if (!moveLock) {
			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Moved) {
					touchDeltaX += Input.GetTouch (0).deltaPosition.x;
					touchDeltaY += Input.GetTouch (0).deltaPosition.y;
					// Orientation-aware mapping is used only when the great-grandparent is named
					// "Car". Otherwise the portrait mapping below applies.
					if (transform.parent.parent.parent.name.Equals ("Car")) {
						// Unknown, FaceUp and FaceDown fall back to Portrait, so lastOrientation
						// is always one of the four upright orientations.
						if (Input.deviceOrientation != DeviceOrientation.Unknown && Input.deviceOrientation != DeviceOrientation.FaceUp && Input.deviceOrientation != DeviceOrientation.FaceDown)
							lastOrientation = Input.deviceOrientation;
						else
							lastOrientation = DeviceOrientation.Portrait;
						if (lastOrientation == DeviceOrientation.Portrait) {
							// The jump test comes first: an upward part at least as large as the
							// sideways part is a jump. Otherwise a sideways part beyond 1 picks a
							// lane. Delta (3,2) gives "right", (2,3) gives "jump" and (0.5,-2)
							// gives empty. A zero delta gives "jump", since 0 >= 0.
							if (touchDeltaY >= Mathf.Abs (touchDeltaX)) {
								control = "jump";
							} else if (touchDeltaX > 1) {
								control = "right";
							} else if (touchDeltaX < -1) {
								control = "lift";
							} else {
								control = "";
							}
						} 
						// The other orientations apply the same rules with the axes swapped or
						// negated, so that up and right are judged as the held device shows them.
						if (lastOrientation == DeviceOrientation.PortraitUpsideDown) {
							if (-touchDeltaY >= Mathf.Abs (touchDeltaX)) {
								control = "jump";
							} else if (touchDeltaX < -1) {
								control = "right";
							} else if (touchDeltaX > 1) {
								control = "lift";
							} else {
								control = "";
							}
						} 
						if (lastOrientation == DeviceOrientation.LandscapeLeft) {
							if (touchDeltaX >= Mathf.Abs (touchDeltaY)) {
								control = "jump";
							} else if (touchDeltaY < -1) {
								control = "right";
							} else if (touchDeltaY > 1) {
								control = "lift";
							} else {
								control = "";
							}
						}
						if (lastOrientation == DeviceOrientation.LandscapeRight) {
							if (-touchDeltaX >= Mathf.Abs (touchDeltaY)) {
								control = "jump";
							} else if (touchDeltaY > 1) {
								control = "right";
							} else if (touchDeltaY < -1) {
								control = "lift";
							} else {
								control = "";
							}
						}
					} else {
						
						if (touchDeltaY >= Mathf.Abs (touchDeltaX)) {
							control = "jump";
						} else if (touchDeltaX > 1) {
							control = "right";
						} else if (touchDeltaX < -1) {
							control = "lift";
						} else {
							control = "";
						}
					}



					// A jump locks input until Jump completes its 1.4 s arc.
					if ("jump".Equals (control)) {
						racingTurn = RacingTurn.Jump;
                        this.GetComponent<AudioSource>().PlayOneShot(jump_clip);
						moveLock = true;
					} else if ("right".Equals (control)) {
                        this.GetComponent<AudioSource>().PlayOneShot(turn_clip);
                        // From Right, a right swipe leaves racingTurn Idle, so moveLock stays
                        // false; the turn sound still plays.
                        if (racingPos == RacingPos.Center) {
							racingTurn = RacingTurn.CenterToRight;
						}
						if (racingPos == RacingPos.Lift) {
							racingTurn = RacingTurn.LiftToCenter;
						}
						moveLock = racingTurn != RacingTurn.Idle;
					} else if ("lift".Equals (control)) {
                        this.GetComponent<AudioSource>().PlayOneShot(turn_clip);
                        if (racingPos == RacingPos.Center) {
							racingTurn = RacingTurn.CenterToLift;
						}
						if (racingPos == RacingPos.Right) {
							racingTurn = RacingTurn.RightToCenter;
						}
						moveLock = racingTurn != RacingTurn.Idle;
					}
					// Deltas are cleared after every Moved event, so each event is judged alone
					// rather than the whole swipe.
					touchDeltaX = 0;
					touchDeltaY = 0;
				}
			}
		}
		// Turn and Jump run every game frame, whether input is locked or not, so that a move in
		// progress keeps advancing.
		Turn ();
		Jump ();
	}

	private void Turn(){
		if(racingTurn.Equals(RacingTurn.LiftToCenter)){
			ResetTrun (-0.2f,0,RacingPos.Center);
		}
		if(racingTurn.Equals(RacingTurn.CenterToRight)){
			ResetTrun (0,0.2f,RacingPos.Right);
		}
		if(racingTurn.Equals(RacingTurn.RightToCenter)){
			ResetTrun (0.2f,0,RacingPos.Center);
		}
		if(racingTurn.Equals(RacingTurn.CenterToLift)){
			ResetTrun (0,-0.2f,RacingPos.Lift);
		}

	}

	/// <summary>
	/// Lerps local x with t = trunTime * 2, so a lane change takes 0.5 s and is halfway at 0.25 s.
	/// Jump also uses trunTime, but racingTurn holds only one move at a time.
	/// </summary>
	private void ResetTrun(float from,float to,RacingPos pos){
		trunTime += Time.deltaTime;
		racing.localPosition = new Vector3(Mathf.Lerp(from,to,trunTime * 2),racing.localPosition.y,racing.localPosition.z);
		if (trunTime >= 0.5f) {
			trunTime = 0;
			racingTurn = RacingTurn.Idle;
			racingPos = pos;
			moveLock = false;
		}
	}

	private void Jump(){
		if (racingTurn == RacingTurn.Jump) {
			trunTime += Time.deltaTime;
			// With s = trunTime * 4 - 2.8, the height factor is (16 - 2s²) / 16. At 0 s this is
			// 0.02 (y 0.003). At 0.7 s, s is 0 and y peaks at 0.15. At 1.4 s it is back to 0.02.
			racing.localPosition = new Vector3 (racing.localPosition.x,Mathf.Lerp(0,0.15f,((-2) * (trunTime * 4 - 2.8f) * (trunTime * 4 - 2.8f) + 16) / 16), racing.localPosition.z);
			if (trunTime >= 1.4f) {
				trunTime = 0;
				racingTurn = RacingTurn.Idle;
				moveLock = false;
			}
		}
	}

	/// <summary>
	/// Puts the car at its parent's origin in the center lane and moves changjing to gamePos.
	/// SetIsGame(true) is broadcast to the grandparent and its children.
	/// </summary>
	public void GameMode(){
		isGame = true;
		moveLock = false;
		changjing.position = gamePos.position;
		transform.localPosition = Vector3.zero;
		racingPos = RacingPos.Center;
		racingTurn = RacingTurn.Idle;
        this.GetComponent<Animation>().Play("run");
		racing.parent.parent.BroadcastMessage ("SetIsGame", true);
    }

    /// <summary>
    /// Leaves the car's lane and position unchanged. Only changjing returns to normalPos before
    /// SetIsGame(false) is broadcast.
    /// </summary>
    public void NormalMode()
    {
        moveLock = false;
        isGame = false;
        this.GetComponent<Animation>().Play("xuanzhuan");
		changjing.position = normalPos.position;
		racing.parent.parent.BroadcastMessage ("SetIsGame", false);
    }
}
