/*
 * Keeps the "Tiddler"-tagged fish topped up to six. Start collects them once, and while the shared
 * static count is below the maximum, Update counts down 3 seconds and then reactivates every
 * inactive one at the spawner's position. FishDespawn, called by the shark, deactivates a fish and
 * lowers the count.
 */
using UnityEngine;

public class FishSpawner : MonoBehaviour
{
	private static int fishMax = 6;
    private static int fishCount;
    private float spawnTime;
    private GameObject[] fishes;
    
    void Start()
    {
        spawnTime = 3.0f;
        fishCount = fishMax;
        // Only objects active at this point are found, so later reactivation works only on fish
        // present in this array.
        fishes = GameObject.FindGameObjectsWithTag("Tiddler");
    }

    void Update()
    {
        if (fishCount < fishMax)
            FishSpawn();
    }

    public void FishSpawn()
    {
        spawnTime -= Time.deltaTime;
        if (spawnTime <= 0)
        {
            foreach (GameObject fish in fishes)
            {
                if (!fish.activeSelf)
                {
                    fish.SetActive(true);
                    fish.transform.position = transform.position;
                    fishCount++;
                }
            }
            spawnTime = 3.0f;
        }
    }

    public static void FishDespawn(GameObject fish)
    {
        fish.SetActive(false);
        fishCount--;
    }
}
