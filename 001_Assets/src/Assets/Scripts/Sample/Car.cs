/*
 * Drives one looping car along local x, braking for the shared TrafficLights and for a second car,
 * with a small state machine that eases moveSpeed between 0 and maxMoveSpeed. Each Update first
 * decides whether to brake or drive. Action then advances actTime and recomputes the speed for the
 * current state, CheckForward refreshes where otherCar stands, Move translates by the speed, and
 * ResetPos wraps the car back to its start. Engine and Pause only switch state and reset actTime;
 * every speed change happens in Action.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
    //车运动状态
    private enum CarState : int
    {
        /// <summary>
        /// Start ramps moveSpeed up over about 2 s, Pause ramps it down, and Other leaves it as it
        /// is.
        /// </summary>
        Start = 0,
        Pause,
        Other
    }
    private TrafficLights trafficLights;   //信号灯
    private Transform car;
    public float maxMoveSpeed;
    public float moveSpeed;

    private bool isPass;

    #region 动画
    private Animation car_animation;
    private AudioSource car_audio;
    public AudioClip honking_clip;
    public AudioClip start_clip;
    public AudioClip stop_clip;
    public AudioClip driving_clip;

    private float honkTime;
    #endregion

    private float globalScale;
    private float actTime;     //当前动作的时间
    private bool isForward;
    public Transform otherCar;    //另一辆车
    private float distance;
    CarState state;

    void Start()
    {
        car_animation = GetComponent<Animation>();
        if (name.Equals("jiaoche"))
        {
            car_animation["fadong"].speed = 2f;
        }
        car_audio = GetComponent<AudioSource>();
        honkTime = Random.Range(3, 7);

        moveSpeed = maxMoveSpeed;
        car = this.transform;

        // Fails with a null reference if no object carries the TrafficLights tag.
        trafficLights = GameObject.FindGameObjectWithTag("TrafficLights").GetComponent<TrafficLights>();

        car_animation["xingshi"].speed = Random.Range(0.9f, 1.1f);

        state = CarState.Other;
        CheckForward();
    }
    private void OnEnable()
    {
        isPass = false;
    }
    void Update()
    {
        // Speed is multiplied by one hundredth of the grandparent's world x scale, recomputed each
        // frame so a rescaled scene is followed.
        globalScale = car.parent.parent.lossyScale.x / 100;

        // isForward false means otherCar has the smaller or equal x; within 0.25 of it, a car
        // still at full speed starts braking, and the moveSpeed test stops the brake from
        // restarting every frame once speed has dropped.
        if (!isForward && distance <= 0.25f)
        {
            if (moveSpeed == maxMoveSpeed)   //是第一次前进
            {
                car_animation.Play("shache");
                car_audio.PlayOneShot(stop_clip);
                actTime = 0f;
                state = CarState.Pause;
            }
        }
        else
        {
            // The light matters only inside the 0.03–0.18 stretch: green keeps the car driving,
            // otherwise it brakes.
            if (transform.localPosition.x <= 0.18f && transform.localPosition.x >= 0.03f)
            {
                if (trafficLights.GetLightsState())
                {
                    Engine();
                }
                else
                {
                    Pause();
                }
            }
            else
            {
                Engine();
            }
        }

        Action();

        CheckForward();

        Move(moveSpeed);

        ResetPos();
    }
    private void CheckForward()
    {
        if (otherCar.localPosition.x > transform.localPosition.x)
        {
            isForward = true;
        }
        else
        {
            isForward = false;
        }
        distance = Mathf.Abs(otherCar.localPosition.x - transform.localPosition.x);
    }
    private void Move(float speed)
    {
        car.Translate(Vector3.left * Time.deltaTime * speed * globalScale);
    }
    void OnTriggerStay(Collider other)
    {
    }
    private void Action()
    {
        actTime += Time.deltaTime;

        if (state == CarState.Start)
        {
            // Mathf.Lerp clamps t, so the negative actTime set in Engine holds speed at 0 for 0.6
            // s before the 2 s ramp; at t = 1 the result is exactly maxMoveSpeed, which lets the
            // equality test end the ramp.
            moveSpeed = Mathf.Lerp(0, maxMoveSpeed, actTime / 2f);
            if (moveSpeed == maxMoveSpeed)   //开始运动状态
            {
                state = CarState.Other;
            }
        }

        if (state == CarState.Pause)
        {
            // Aiming past zero to -4 makes speed fall below 2 before the ramp ends: with
            // maxMoveSpeed 10, speed = 10 - 14*actTime/2 reaches 2 at about actTime 1.14 and is
            // then snapped to 0.
            moveSpeed = Mathf.Lerp(maxMoveSpeed, -4, (actTime) / 2f);
            if (moveSpeed <= 2)
            {
                    moveSpeed = 0;
                    state = CarState.Other;
                    car_animation.Play("shache");
            }
            else if (isForward)
            {
                // The car with the larger x stops at once inside the 0.03–0.14 stretch instead of
                // waiting for the ramp.
                if (transform.localPosition.x <= 0.14f && transform.localPosition.x >= 0.03f)
                {
                    moveSpeed = 0;
                    state = CarState.Other;
                    car_animation.Play("shache");
                }
            }
        }

    }
    private void Engine()
    {

        if (state == CarState.Pause)
        {
            // Reflecting actTime about 2 resumes the ramp part-way instead of from zero: 0.5 s
            // into braking becomes 1.5 s into accelerating, which is 75% of maxMoveSpeed.
            actTime = 2 - actTime;
            state = CarState.Start;
        }
        // A fully stopped car plays the start animation and sound; switching to Start keeps this
        // from repeating next frame.
        if (moveSpeed == 0 && state == CarState.Other)
        {
            car_animation.Play("fadong");
            car_audio.PlayOneShot(start_clip);
            actTime = -0.6f;
            state = CarState.Start;
        }
    }
    private void Pause()
    {
        if (state == CarState.Start)
        {
            // The same reflection as in Engine turns an unfinished acceleration into braking.
            actTime = 2 - actTime;
            state = CarState.Pause;
        }
        // A full-speed car starts braking with the stop sound; after this frame speed is below
        // maximum, so the sound plays once per stop.
        if (moveSpeed == maxMoveSpeed)
        {
            car_audio.PlayOneShot(stop_clip);
            actTime = 0;
            state = CarState.Pause;
        }

    }
    private void ResetPos()
    {
        if (car.localPosition.x <= -0.40f)
        {
            // Wrapping to 0.43 sends the car round the loop again.
            car.localPosition = new Vector3(0.43f, car.localPosition.y, car.localPosition.z);
            isPass = false;
        }
    }
}
