/*
 * Caches all Fruit- and Guanzi-tagged objects in static arrays during Awake so other scripts can
 * query them. ResetScene hides every fruit and shows every Guanzi object again.
 */
using UnityEngine;

public class Wuti : MonoBehaviour
{
	private static GameObject[] fruit;
	private static GameObject [] guanzi;

	void Awake()
	{
		fruit=GameObject.FindGameObjectsWithTag("Fruit");
		guanzi=GameObject.FindGameObjectsWithTag("Guanzi");
	}

	public static void ResetScene ()
	{
		foreach (GameObject g in fruit)
		{
			g.SetActive(false);
		}
		foreach (GameObject g in guanzi)
		{
			g.SetActive(true);
		}
	}
	
	public static GameObject[] GetFruit()
	{
		return fruit;
	}
	public static GameObject[] GetGuanzi()
	{
		return guanzi;
	}
	
	public static Transform GetRamdonGuanzi()
	{
		// Returns the first still-active entry in array order, or null when all are hidden.
		foreach (GameObject g in guanzi)
		{
			if (g.activeSelf)
			{
				return g.transform;
			}
		}
		return null;
	}
	// Update is called once per frame
	void Update ()
	{
		
	}
}
