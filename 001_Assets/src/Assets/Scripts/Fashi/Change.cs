/*
 * Drives a caster figure that turns one active target object into a fruit, triggered by a tap or
 * by the image-found event. Activition plays the cast, sets isActivity to block further input and
 * picks the next fruit through Feixing.NextSpanw. When shifaTime runs out, CheckHit aims the
 * projectile feixing at hitObject and Update moves it. The projectile's trigger sends HitObject
 * back here, which plays sounds, names the fruit and clears isActivity 2.5 s later. Every fifth
 * activation resets the scene through Wuti on the next attempt.
 */
using UnityEngine;
using System.Collections;

public class Change : MonoBehaviour , ControlInterface
{
	public Transform feixing;
	private Vector3 direction;
	public float moveSpeed;
	public Transform parentPos;
	/// <summary>
	/// Lossy x scale of feixing's grandparent, refreshed each frame so projectile speed follows the
	/// model's scale.
	/// </summary>
	private float globalScale;

	private Ray ray;
	private RaycastHit hit;
	private Transform hitObject;
	public LayerMask layer;
	private bool isActivity;

	private Quaternion qua;
	private Animation fashi_ani;

	/// <summary>
	/// Delay before the projectile launches. HitObject sets it to 5.5 while isActivity stays true
	/// for 2.5 s more, so about 3.0 s remain when the next cast starts, matching the value from
	/// Start.
	/// </summary>
	private float shifaTime;
	public ParticleSystem shifa;
	/// <summary>
	/// Activations since the last scene reset; ResetFashi clears it once it reaches 5.
	/// </summary>
	private int count;
	private AudioSource fashi_aud;
	public AudioClip shifa1_clip;
	public AudioClip shifa2_clip;
	public AudioClip jizhong_clip;
	public AudioClip banana_clip;
	public AudioClip apple_clip;
	public AudioClip orange_clip;
	public AudioClip watermelon_clip;
	public AudioClip grapes_clip;
	public AudioClip strawberry_clip;
	private float idleTime;
	private string fruitName;

	// Use this for initialization
	void Start ()
	{
		isActivity = false;
		fashi_ani=GetComponent<Animation>();
		fashi_aud=GetComponent<AudioSource>();
		shifaTime=3.0f;
		idleTime = 3.0f;
        InitControl();
    }
    public void InitControl()
    {
       this.gameObject.GetComponentInParent<ImageEvent>().m_change = this;
    }
    public void ChangeImageFindEvent()
    {
        if (!isActivity)
        {
            ResetFashi();
            hitObject = Wuti.GetRamdonGuanzi();
            if (hitObject != null)
            {
                Activition();
            }
        }
    }

	// Update is called once per frame
	void Update ()
	{
        CheckHit();
		globalScale=feixing.parent.parent.lossyScale.x;
		if (feixing.gameObject.activeSelf)
		{
			Move();
		}
		idleTime-=Time.deltaTime;
		if (!GetComponent<Animation>().isPlaying)
		{
			if (idleTime<=0)
			{
				GetComponent<Animation>().CrossFade("mohuzi");
				idleTime=UnityEngine.Random.Range(3.0f,5.0f);
			}
			if (!GetComponent<Animation>().IsPlaying("mohuzi"))
			{
				GetComponent<Animation>().CrossFade("daiji");
			}
		}
		RoteFashi();
	}

	
	private void ResetFashi()
	{
		if (count>=5)
		{
			Wuti.ResetScene();
			count=0;
		}
		
	}
	
	private void CheckHit ()
	{
		if (Input.GetKeyDown(KeyCode.Mouse0) && !isActivity)
		{
			ResetFashi();
			ray=Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray , out hit , 1000 , layer ))
			{
				Debug.Log(hit.transform.name);
				if ("fashi".Equals(hit.transform.name))
				{
					if (!fashi_ani.IsPlaying("shifa2"))
					{
						fashi_ani.Play("shifa2");
						shifa.Simulate(0);
						shifa.Play();
					}
				}
				else
				{
					hitObject=hit.transform.parent;
					Activition();
				}	
			}


		}
		
		if (hitObject!=null)
		{
			// The target rotation follows the current target even after the cast; RoteFashi turns
			// toward it at most 180 degrees per second.
			qua=Quaternion.LookRotation(hitObject.position-transform.position,parentPos.up);
		}

		if (isActivity)
		{
			shifaTime-=Time.deltaTime;
			if (shifaTime<=0.0f)
			{
				// Recomputed every frame once the delay ends, so the projectile homes in on the
				// target if it moves.
				direction=(hitObject.position-feixing.position).normalized;
				feixing.gameObject.SetActive(true);
			}
		}

	}
	
	public void Activition()
	{	
		fashi_ani.Play("shifa");
		isActivity=true;
		shifa.Play();
		fashi_aud.PlayOneShot(shifa1_clip);
		count++;
		// Random.Range with int bounds yields 0 to 5; NextSpanw skips fruits already shown.
		fruitName = feixing.GetComponent<Feixing>().NextSpanw(UnityEngine.Random.Range(0,6));
	}

	private void RoteFashi()
	{		
		transform.rotation=Quaternion.RotateTowards(transform.rotation,qua,180*Time.deltaTime);
	}
	
	private void Move ()
	{
		feixing.Translate(direction*Time.deltaTime*moveSpeed*globalScale,Space.World);
	}

	private void HitObject()
	{
		fashi_aud.PlayOneShot(jizhong_clip);
		shifaTime=5.5f;
		StartCoroutine(HitWait());
		StartCoroutine(SpeekWait());
	}
	
	private IEnumerator SpeekWait()
	{
		yield return new WaitForSeconds(1.2f);
		Speek(fruitName);
	}

	private IEnumerator HitWait()
	{
		yield return new WaitForSeconds(2.5f);
		isActivity=false;
	}
	
	private void Speek(string fruit)
	{
		switch(fruit)
		{
			case "banana":fashi_aud.PlayOneShot(banana_clip);break;
			case "apple":fashi_aud.PlayOneShot(apple_clip);break;
			case "orange":fashi_aud.PlayOneShot(orange_clip);break;
			case "watermelon":fashi_aud.PlayOneShot(watermelon_clip);break;
			case "grapes":fashi_aud.PlayOneShot(grapes_clip);break;
			case "strawberry":fashi_aud.PlayOneShot(strawberry_clip);break;
		}
	}
}
