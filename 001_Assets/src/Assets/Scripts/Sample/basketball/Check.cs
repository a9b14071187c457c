/*
 * Adds advance points to the UI on the 03Game object each time something enters this trigger.
 */
using UnityEngine;

public class Check : MonoBehaviour 
{
	public int advance;
	private UI hetangUI;
	// Use this for initialization
	void Start () 
	{
		hetangUI=GameObject.Find("03Game").GetComponent<UI>();
	}
	
	void OnTriggerEnter()
	{
		hetangUI.AddScore(advance);
	}
}
