/*
 * Scrolls a road segment backward at currentSpeed, scaled by the grandparent's size. Once it
 * reaches world z -400 it wraps to 1039, both times the scale. While isFinish is set, a wrap stops
 * the segment. Once gameTime runs out, the speed goes back to moveSpeed and the BoxCollider is
 * enabled.
 */
using UnityEngine;

public class RoadManager : MonoBehaviour {

	private Transform road;
	public bool isFinish;
	public float moveSpeed;
	public float currentSpeed;
	public float gameTime;

	private float globalScale;

	void Start () {
		InitRoad ();
	}

	private void InitRoad(){
		road = transform;
		currentSpeed = moveSpeed;
		globalScale = road.parent.parent.lossyScale.x / 100;
	}

	void Update () {
		Move ();
		ReSetPos ();
		if (isFinish) {
			Finish ();
		}
	}

	public void Move(){
		road.Translate (Vector3.back * currentSpeed * Time.deltaTime * globalScale);
	}

	public void ReSetPos(){
		if (road.position.z <= -400 * globalScale) {
			road.position = new Vector3(road.position.x,road.position.y,1039 * globalScale);
			if (isFinish) {
				currentSpeed = 0;
			}
		}
	}

	public void Finish(){
		gameTime -= Time.deltaTime;
		if (gameTime <= 0) {
			currentSpeed = moveSpeed;
			road.GetComponent<BoxCollider>().enabled = true;
		}
	}
}
