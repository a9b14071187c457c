/*
 * A predator fish that wanders through the Fish base until it gets a target Tiddler, then chases
 * it faster and with sharper turns. A target comes from a click that hits the given layer or from
 * the ImageEvent callback picking a random fish. When within 0.2 units it plays "chi", hands the
 * fish to FishSpawner.FishDespawn, grows slightly and goes back to wandering.
 */
using UnityEngine;

public class Shark : Fish,ControlInterface
{
    private Tiddler tiddler;
    private float distance;
    public AudioClip chi;
	private Ray screenRay;
	private RaycastHit hit;
	public LayerMask layer;
	private Vector3 touchScreen;
	private Vector3 touchWorld;

    private sharkState currentState;
    private enum sharkState
    {
        move,
        attack
    };

    public override void InitFish()
    {
        base.InitFish();
        currentState = sharkState.move;
		InitControl();
	}

    //override the InitControl in ControlInterface
    public void InitControl(){
        // Assumes an ImageEvent on this object or an ancestor, and registers this shark as its
        // m_change.
        gameObject.GetComponentInParent<ImageEvent>().m_change=this;
    }

    //fond
    public void ChangeImageFindEvent(){
        // Keeps drawing random tagged fish until one is active, then switches to attack.
        while(true){
            GameObject[] tiddlers = GameObject.FindGameObjectsWithTag("Tiddler");
            tiddler = tiddlers[Random.Range(0, tiddlers.Length)].GetComponent<Tiddler>(); 
			if(tiddler.gameObject.activeSelf){
				currentState = sharkState.attack;
				break;
			}
        }
    }

    public override void FishControl()
    {
        Eat();

        // Eat runs first, so a click or a catch this frame changes the state before movement uses
        // it.
        if (currentState.Equals(sharkState.move))
        {

            fish_ani["yidong"].speed = 1.0f;
            SetDestination();
            Move(0.25f, 90f);
        }
        if (currentState.Equals(sharkState.attack))
        {

            fish_ani["yidong"].speed = 2.0f;
            // In attack, the heading points straight at the target's current world position every
            // frame instead of a random destination.
            SetDestination(tiddler.transform);
            Move(1.5f, 300f);
        }

        // After the one-shot "chi" clip ends, the swim loop resumes.
        if (!fish_ani.isPlaying)
        {
            fish_ani.wrapMode = WrapMode.PingPong;
            fish_ani.CrossFade("yidong");
        }
    }

    private void Eat()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
			touchScreen = Input.mousePosition;
			screenRay = Camera.main.ScreenPointToRay(touchScreen);
	
			// The ray length of 1000 and the layer mask limit which hits can become targets.
			if (Physics.Raycast (screenRay, out hit, 1000, layer)) {
				tiddler = hit.transform.GetComponent<Tiddler>();
				currentState = sharkState.attack;
			}
        }

        if (currentState.Equals(sharkState.attack))
        {
            // The distance uses local positions, e.g. 0.15 is close enough to trigger a catch.
            distance = (fish.localPosition - tiddler.transform.localPosition).magnitude;
            Debug.Log(distance);
            if (distance <= 0.2f)
            {
                fish_ani.wrapMode = WrapMode.Once;
                fish_ani.CrossFade("chi");
                GetComponent<AudioSource>().PlayOneShot(chi);
                FishSpawner.FishDespawn(tiddler.gameObject);
                currentState = sharkState.move;
				// Grows by 0.0006 per catch while x is below 0.012, e.g. 0.0114 becomes 0.012 and
				// stops growing.
				if(transform.localScale.x<0.012f){
					transform.localScale +=  Vector3.one*0.0006f;
				}
			}
        }

		touchScreen.z = 10.0f;
        touchWorld = Camera.main.ScreenToWorldPoint(touchScreen);
    }

    public void SetDestination(Transform tiddler)
    {
        destination = tiddler.position;
        // Sets only the stored heading, and Move then turns toward it at the given rate.
        qua.SetLookRotation(destination - fish.position, fish.parent.parent.up);
    }
}
