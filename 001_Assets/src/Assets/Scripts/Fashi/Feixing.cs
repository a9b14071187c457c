/*
 * Projectile that, on touching a collider, hides itself and the touched object's parent and
 * notifies the Fashi-tagged object through HitObject. It then shows the fruit chosen earlier by
 * NextSpanw at that spot with a hit effect. Start hides all fruits and the projectile itself.
 */
using UnityEngine;

public class Feixing : MonoBehaviour
{
	private Transform feixing;
	private GameObject fashi;
	private GameObject[] fruit;
	public ParticleSystem jizhong;
	private Vector3 initialPos;
	private GameObject nextFruit;
	private Wuti wuti;
	public AudioClip shifa2_clip;

	void OnEnable()
	{
		GetComponent<AudioSource>().PlayOneShot(shifa2_clip);
	}

	// Use this for initialization
	void Start ()
	{
		feixing=transform;
		initialPos=feixing.localPosition;
		fashi=GameObject.FindGameObjectWithTag("Fashi");
		fruit=Wuti.GetFruit();
		
		foreach (GameObject f in fruit)
		{
			f.SetActive(false);
		}
		feixing.gameObject.SetActive(false);
	}
	
	public string NextSpanw(int fruitIndex)
	{
		
		// The index wraps modulo 6. If that fruit is already shown, the search moves on to the
		// next index, and the recursive call stores nextFruit.
		if (!fruit[fruitIndex%6].activeSelf)
		{	
			nextFruit=fruit[fruitIndex%6];
		}
		else
		{
			NextSpanw(fruitIndex+1);
		}
		return nextFruit.name;
	}

	private void OnTriggerStay(Collider other)
	{
		feixing.localPosition=initialPos;
		feixing.gameObject.SetActive(false);
		other.transform.parent.gameObject.SetActive(false);
		fashi.SendMessage("HitObject");
		ChangeObject(other.transform.parent.position);
	}
	
	private void ChangeObject(Vector3 fruitPos)
	{
		jizhong.transform.position=fruitPos+Vector3.up*feixing.parent.parent.localScale.x*2;
		jizhong.Play();
		nextFruit.SetActive(true);
		nextFruit.transform.position=fruitPos;
	}
	
}
