/*
 * Pushes a rigidbody by device tilt every physics step, plays a sound on entering a trigger, and
 * returns the body to initPos one second after it touches an object named Plane. It sets the
 * shared Button isGame flag to true, which stops the inherited OnGUI from drawing its button.
 */
using UnityEngine;
using System.Collections;

public class Flow : Button 
{
    //陀螺仪加速度
    private Vector3 acceleration;
    private Transform water;

    public Transform initPos;
    public AudioClip bingo;

    protected override void Start()
    {
        base.Start();
		
        SetIsGame(true);
        
        water=transform;
    }

    void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.name.Equals("Plane"))
        {
            StartCoroutine(ReEnable());
        }
    }
    void OnTriggerEnter()
    {
        GetComponent<AudioSource>().PlayOneShot(bingo);
    }

    IEnumerator ReEnable()
    {
        yield return new WaitForSeconds(1f);
        water.position = initPos.position;
        water.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }
    void FixedUpdate() 
    {
            MoveByDrive();
	}	
    //水的移动
    private void MoveByDrive()
    {
        acceleration = Input.acceleration;
        // ForceMode.Acceleration ignores mass; a tilt of 0.2 on x gives 5 units/s² sideways, while
        // the -10 on y acts as constant gravity.
        water.GetComponent<Rigidbody>().AddForce(acceleration.x * 25, - 10, acceleration.y * 25, ForceMode.Acceleration);  // 对水施加重力
     }
}
