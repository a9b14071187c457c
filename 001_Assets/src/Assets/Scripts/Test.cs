/*
 * Moves a CharacterController car between three lanes and makes it jump, driven by touch swipes.
 * Control adds up the first touch's movement and picks either a jump or a lane target 19 units
 * away, scaled. Turn starts and ends the sideways motion, and Jump applies gravity until the
 * controller is grounded. moveLock blocks new swipes while a move runs.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	private Transform racing;
	private CharacterController controller;
	public float turnSpeed;
	private float xSpeed;
	private float globalScale;
	
	public float maxJumpSpeed;
	public float gravity;
	private float jumpSpeed;

	private bool moveLock;
	private Vector3 touchPosition;
	private float touchDeltaX;
	private float touchDeltaY;
	private RacingPos racingPos;
	private RacingTurn racingTurn;
	private Vector3 turnPos;

	private enum RacingPos{
		Lift,
		Center,
		Right,
	}
	private enum RacingTurn{
		Idle,
		LiftTurn,
		RightTrun
	}

	void Start () {
		InitRacing ();
	}

	public void InitRacing(){
		racing = transform;
		racingPos = RacingPos.Center;
		// 9999 places the target far off, so the arrival check in Turn does not fire before a turn
		// is chosen.
		turnPos.x = 9999;
		racingTurn = RacingTurn.Idle;
		moveLock = false;
		controller = racing.GetComponent<CharacterController> ();
		globalScale = racing.parent.parent.lossyScale.x / 100;
	}

	void Update () {
		Control ();
	}

	private void Control(){
		if (!moveLock) {
			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Moved) {
					touchDeltaX += Input.GetTouch (0).deltaPosition.x;
					touchDeltaY += Input.GetTouch (0).deltaPosition.y;
					if (touchDeltaY >= Mathf.Abs (touchDeltaX)) {
						jumpSpeed = maxJumpSpeed;
						moveLock = true;
					} else if (touchDeltaX > 1 && !racingPos.Equals(RacingPos.Right)) {
						racingTurn = RacingTurn.RightTrun;
						turnPos = racing.position;
						turnPos.x += 19 * globalScale;
					} else if (touchDeltaX < -1 && !racingPos.Equals(RacingPos.Lift)) {
						racingTurn = RacingTurn.LiftTurn;
						turnPos = racing.position;
						turnPos.x -= 19 * globalScale;
					}
					touchDeltaX = 0;
					touchDeltaY = 0;
				}
			}
		}
		Turn (racingTurn);
		controller.Move (new Vector3 (xSpeed * Time.deltaTime * globalScale, jumpSpeed * Time.deltaTime * globalScale, 0));
		Jump ();
	}

	private void Turn(RacingTurn turn){
		if(!moveLock && turn.Equals(RacingTurn.RightTrun) && !racingPos.Equals(RacingPos.Right)){
			xSpeed = turnSpeed;
			// Enum arithmetic steps Lift, Center and Right in declaration order.
			racingPos +=1;
			moveLock = true;
		}
		if(!moveLock && turn.Equals(RacingTurn.LiftTurn) && !racingPos.Equals(RacingPos.Lift)){
			xSpeed = -turnSpeed;
			racingPos -=1;
			moveLock = true;
		}
		// Arrival is within 1.5 scaled units. The car then snaps to the target, the target is sent
		// far off again and sideways speed stops.
		if (Mathf.Abs (racing.position.x - turnPos.x) <= 1.5f * globalScale) {
			racing.position = turnPos;
			racingTurn = RacingTurn.Idle;
			turnPos.x = 9999 * globalScale;
			moveLock = false;
			xSpeed = 0;
		}
	}

	private void Jump(){
		// The Idle check keeps input locked while a lane change is still underway on the ground.
		if (!controller.isGrounded) {
			jumpSpeed -= gravity* Time.deltaTime;
		} else if (racingTurn.Equals(RacingTurn.Idle)) {
			jumpSpeed = 0;
			moveLock = false;
		}
	}
}
