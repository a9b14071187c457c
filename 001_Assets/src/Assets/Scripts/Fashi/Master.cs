using UnityEngine;

public class Master : MonoBehaviour
{
	private bool isIdle=false;
	private bool isFashi=false;
	// Use this for initialization
	void Start ()
	{
        // The three clips are queued, so they play one after another, once, at start.
        GetComponent<Animation>().PlayQueued("idle");
        GetComponent<Animation>().PlayQueued("shifa");
        GetComponent<Animation>().PlayQueued("end");
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
