/*
 * Drives a ball that an image-tracking event or a screen tap launches, under extra gravity along
 * the parent's down axis that scales with the parent's size. In normal mode a launch bounces it
 * straight up. In game mode it is thrown forward, and UIManager is told of each throw and of each
 * pass through the "check" trigger. After a launch, isEnable stays false until resetCountdown runs
 * out, and then ResetLanqiu parks the ball kinematic at zeroPos. Update recomputes zeroPos and
 * gloabScale each frame and sets the tap flag that FixedUpdate consumes.
 */
using UnityEngine;
using ALSARIX.BLL;

public class Lanqiu : MonoBehaviour,ControlInterface {

    private Transform lanqiu;
	private Transform parent;
	private Vector3 zeroPos;
	private float gloabScale;

    private bool isEnable;
    private bool isToulan;
    public float gravity;
    private int number;
    private int maxNumber;
    public float tanqi;
    public PhysicMaterial pengzhuang;
    private AudioSource lanqiu_audio;
    public AudioClip tandi_clip;
    public AudioClip huanhu_clip;
    public AudioClip shuawang_clip;
    public AudioClip tanlankuang_clip;

    private bool isGame;
    private Rect gameStart;
    public float resetTime;
    private float resetCountdown;
    private bool isTap;   //tap seen in Update, handled in the next FixedUpdate

	public ParticleSystem particle;

    void Start()
    {
        parent = transform.parent.parent;
        // ResetLanqiu sets number to -1, so after a reset the automatic throw in OnCollisionExit
        // fires on the third collision exit (-1 to 0, 1, 2).
        maxNumber = 2;
        lanqiu = transform;
        isEnable = true;
        isToulan = true;
        pengzhuang.bounciness = 0;
        lanqiu_audio = this.GetComponent<AudioSource>();
        isGame = false;
        resetCountdown = resetTime;
        InitControl();
    }

   public void InitControl(){
		this.gameObject.GetComponentInParent<ImageEvent>().m_change = this;
	}

    public void ChangeImageFindEvent()
    {
        if (isEnable && isToulan)
        {
            if (isGame)
            {
                Game();
            }
            else
            {
                Normal();
            }
        }
    }

    void FixedUpdate()
    {
        if (isEnable && isToulan && isTap)
        {
            // Mouse position is mapped onto a 640x1136 reference screen. Taps in the bottom 130
            // units are ignored, and so are taps at x 450 or more below 300. For example, y 200
            // and x 500 is ignored, while y 200 and x 100 launches.
            if (Input.mousePosition.y / Screen.height * 1136 > 130f)
            {
                if (Input.mousePosition.y / Screen.height * 1136 > 300 || Input.mousePosition.x / Screen.width * 640 < 450)
                {
                    if (isGame)
                    {
                        Game();
                    }
                    else
                    {
                        Normal();
                    }
                }
            }
        }
        // Cleared every physics step, so one tap is acted on at most once even when a frame runs
        // several FixedUpdates.
        isTap = false;
        // Applied every step as an acceleration scaled by gloabScale, so the fall rate follows the
        // parent's size.
        this.GetComponent<Rigidbody>().AddForce(-parent.up * gravity * gloabScale, ForceMode.Acceleration);
    }
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Mouse0)) isTap = true;
		// Parent world x scale divided by 100, so a parent at scale 100 gives 1. Forces and the
		// rest position are multiplied by it.
		gloabScale = parent.lossyScale.x / 100;
		// Rest position is 1.92 up and 30 forward in the parent's axes, times gloabScale. At
		// gloabScale 0.5 that is 0.96 up and 15 forward.
		zeroPos = parent.position + parent.TransformDirection(new Vector3(0,1.92f,30) * gloabScale);
        if (!isEnable)
        {
            resetCountdown -= Time.deltaTime;
            if (resetCountdown <= 0)
            {
                // Re-enables launching and keeps the current mode. In game mode, PlayAudio is
                // handed to UIManager.Check as a callback.
                ResetLanqiu(true,isGame);
                if(isGame){
                    UIManager.Check(PlayAudio);
                }
            }
        }
    }

    public void PlayAudio()
    {
        // When called, it also clears isToulan, which blocks taps, image events and the automatic
        // throw until the next ResetLanqiu.
        lanqiu_audio.PlayOneShot(huanhu_clip);
        isToulan = false;
    }

    private void Normal()
    {
        this.GetComponent<Rigidbody>().isKinematic = false;
        // The same material is set to 0 in Start and to 0.5 by Toulan, so each launch sets its own
        // bounciness.
        pengzhuang.bounciness = 1;
        this.GetComponent<Rigidbody>().AddForce(parent.up * tanqi * gloabScale, ForceMode.VelocityChange);
        isEnable = false;
    }

    private void Game()
    {
        this.GetComponent<Rigidbody>().isKinematic = false;
        Toulan();
        UIManager.Toulan();
        isEnable = false;
    }

    private void Toulan()
    {
        pengzhuang.bounciness = 0.5f;
        // Moves the ball to zeroPos with zero velocity, keeps the current mode and restarts
        // resetCountdown before the throw.
        ResetLanqiu(false,isGame);
        this.GetComponent<Rigidbody>().isKinematic = false;
        // The throw is 52 up and 24 toward the parent's back, times gloabScale, applied as an
        // instant velocity change.
        this.GetComponent<Rigidbody>().AddForce((parent.up * 52 - parent.forward * 24) * gloabScale,ForceMode.VelocityChange);
        // Stops OnCollisionExit from throwing again before the next reset.
        isToulan = false;
    }

    public void ResetLanqiu(bool able,bool state)
    {
		// Velocities are zeroed while the body is still dynamic, before it is made kinematic.
		if(!this.GetComponent<Rigidbody>().isKinematic)
		{
			this.GetComponent<Rigidbody>().velocity = Vector3.zero;
			this.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		}
        isEnable = able;
        this.GetComponent<Rigidbody>().isKinematic = true;
		lanqiu.position = zeroPos;
        isGame = state;
        isToulan = true;
        number = -1;
        if (isGame)
        {
            resetCountdown = resetTime;
        }
        else
        {
            resetCountdown = resetTime;
        }
    }
    void OnCollisionExit(Collision other)
    {
        // Collision exits are counted only while a launch is in progress.
        if (!isEnable)
        {
            number += 1;
            if (isToulan && number >= maxNumber)
            {
                Toulan();
            }
        }
        if ("Diban".Equals(other.gameObject.name))
        {
            lanqiu_audio.PlayOneShot(tandi_clip);
        }
        if ("Cylinder".Equals(other.gameObject.name))
        {
            lanqiu_audio.PlayOneShot(tanlankuang_clip);
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Passing out of the "check" trigger plays the particles and both sounds. It scores 1 only
        // in game mode.
        if("check".Equals(other.name)){
			particle.Play();
            lanqiu_audio.PlayOneShot(huanhu_clip);
            lanqiu_audio.PlayOneShot(shuawang_clip);
            if (isGame)
            {
                UIManager.Goal(1);
            }
        }
    }

    public bool GameState()
    {
        return isGame;
    }

    void StartGame(GameObject button)
    {
        ResetLanqiu(true, true);
        UIManager.ResetGame();
    }

    void FinishGame(GameObject button)
    {
        ResetLanqiu(true, false);
        UIManager.ResetNormal();
    }
    
}
