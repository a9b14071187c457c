/*
 * Base class for swimming fish. Every frame Update counts down moveTime, samples the grandparent's
 * world x scale and calls the subclass's FishControl, which usually combines SetDestination and
 * Move. Headings are stored in qua and reached at a limited turn rate while the fish swims
 * forward. The fish needs both a parent and a grandparent.
 */
using UnityEngine;

public abstract class Fish : MonoBehaviour
{
    public abstract void FishControl();

    protected Transform fish;
    private float globalScale;
	protected float moveTime;
	protected Vector3 destination;
    protected Vector3 scene;
    protected Quaternion qua;
    protected Animation fish_ani;

    void Start()
    {
        InitFish();
    }

    public virtual void InitFish()
    {
        fish = transform;
        scene = Vector3.zero;
        fish_ani = fish.GetComponentInChildren<Animation>();
    }

    void Update()
    {
        moveTime -= Time.deltaTime;
        // Forward speed is multiplied by this, so swimming keeps pace when the whole scene is
        // scaled.
        globalScale = fish.parent.parent.lossyScale.x;
        FishControl();
    }

    public void SetDestination()
    {
        // A new target is picked when the timer expires or the fish sinks to local y 0.45, and new
        // targets have y of 0.55 to 0.9, above that line.
        if (moveTime <= 0 || fish.localPosition.y <= 0.45f)
        {

            destination = scene;
            destination.x += Random.Range(-0.9f, 0.9f);
            destination.y += Random.Range(0.55f, 0.9f);
            destination.z += Random.Range(-0.9f, 0.9f);

            // The local offset is turned into a world direction through the grandparent so qua can
            // be compared with the world-space fish.rotation.
            qua = Quaternion.LookRotation(fish.parent.parent.TransformDirection(destination - fish.localPosition), fish.parent.parent.up);
            moveTime = Random.Range(8f, 12f);
        }
    }

    public void Move(float moveSpeed, float rotateSpeed)
    {
        // The turn is capped per frame, e.g. 90 degrees per second at 0.02 s per frame is 1.8
        // degrees.
        fish.rotation = Quaternion.RotateTowards(fish.rotation, qua, rotateSpeed * Time.deltaTime);
        fish.Translate(0, 0, moveSpeed * globalScale * Time.deltaTime);
    }
}
