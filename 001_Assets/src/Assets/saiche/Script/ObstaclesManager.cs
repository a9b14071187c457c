/*
 * Pools every object tagged Obstacle: Start and SetIsGame hide them all. During a game, a
 * countdown calls Spawn, which shows between one and three hidden ones at one of three x offsets.
 * Level-ups shorten the interval between spawns.
 */
using UnityEngine;

public class ObstaclesManager : Race
{
    private GameObject[] obstacles ; //存放障碍物的，找到场景中所有设置为障碍物的数组
    private Obstacle obstacle;
    public float spawnTime;           //生成时间    距离、速度、时间的关系

    int spawnCount;
    float countdown;   //事件生成的倒计时器，一个计时器就可以啦  ，也可以制作很多个事物生成的片段

    Vector3 spanwPos;   //用于计算场景现对位置，因为场景并不是原地生成的，


	// Use this for initialization
	void Start () {
         obstacles = GameObject.FindGameObjectsWithTag("Obstacle");//找到场景中所有设置为障碍物的数组
         spanwPos = transform.position;
         // The first spawn comes spawnTime ± 1 s after start; later intervals set in Update range
         // from spawnTime - 1 to spawnTime + 3.
         countdown = UnityEngine.Random.Range(-1f, 1f)+spawnTime;
         spawnCount = UnityEngine.Random.Range(1, 4);  //生成1-3个障碍物

         foreach (GameObject temp in obstacles)
         {
             temp.GetComponent<Renderer>().enabled = false;
             temp.GetComponent<Collider>().enabled = false;
         }
	}

    public override void SetIsGame(bool state)
    {
        isGame = state;
        foreach (GameObject temp in obstacles)
        {
            temp.GetComponent<Renderer>().enabled = false;
            temp.GetComponent<Collider>().enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isGame)
        {
            //生成与消除障碍物
            countdown -= Time.deltaTime;
            if (countdown <= 0)
            {
                Spawn();
                countdown = UnityEngine.Random.Range(-1f, 3f) + spawnTime;
            }
        }
        LevelUp();
   }

    public override void LevelUpEvent()
    {
        // Each level cuts 0.3 s while the interval is at least 0.6: from 2.0 it goes 1.7, 1.4,
        // 1.1, 0.8, about 0.5, then stays.
        if (spawnTime >= 0.6f)
        {
            spawnTime -= 0.3f;
        }
    }

   


    void Spawn() 
    { 
        //找到一个不显示的障碍物，找到就退出循环  
        foreach(GameObject temp in obstacles) 
        { 
            // An obstacle counts as free when its renderer is off; Obstacle.Across hides only the
            // renderer, so an obstacle that has passed can be reused.
            if(!temp.GetComponent<Renderer>().enabled) 
            {

                temp.GetComponent<Renderer>().enabled = true; 
                temp.GetComponent<Collider>().enabled = true;

                spanwPos = transform.localPosition;
                // Integer Random.Range(-1, 2) yields -1, 0 or 1; with a lossy z scale of 1 and
                // local z of 5, x becomes -15, 5 or 25.
                spanwPos.x = UnityEngine.Random.Range(-1, 2) * 20*transform.lossyScale.z + spanwPos.z;   
                temp.transform.localPosition = spanwPos;
                spawnCount--; 
                if(spawnCount<=0)
                {
                    break; 
                } 
            }
        }
            // If there are fewer free obstacles than spawnCount, only those are placed; the count
            // is rerolled either way.
            spawnCount = UnityEngine.Random.Range(1, 4);
    }
}
