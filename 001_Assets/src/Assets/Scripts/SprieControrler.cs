/*
 * Toggles a character between idle and dancing each time the parent ImageEvent reports a change,
 * switching its animation, the music clip and every particle system in ps together. misPlaying
 * blocks a new toggle for one second after each switch, and OnEnable returns everything to idle
 * whenever the object is enabled again.
 */
using Qualcomm.Vuforia.UnityExtensions;
using System.Collections;
using UnityEngine;

public class SprieControrler : ModelClick, ControlInterface
{
    private bool isDancing;
    public AudioClip daijiClip;
    public AudioClip tiaowuClip;

    public AudioSource m_source;
    public GameObject spire;

    public ParticleSystem[] ps;

	void Start ()
    {
        InitControl();
	}
    private void OnEnable()
    {
        // Clearing misPlaying here covers a coroutine cut off when the object was disabled, which
        // would otherwise leave toggles blocked.
        misPlaying = false;
        isDancing = false;
        spire.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        spire.GetComponent<Animation>().CrossFade("daiji");
        m_source.clip = daijiClip;
        m_source.Play();
        foreach (var item in ps)
        {
            item.Stop();
        }
    }
    public void InitControl()
    {
        this.gameObject.GetComponentInParent<ImageEvent>().m_change = this;
    }

    public void ChangeImageFindEvent()
    {
        if (!misPlaying)
        {
            StartCoroutine(ChangAnimation());
        }
    }

    public override IEnumerator ChangAnimation()
    {
        misPlaying = true;
        // Leaving the dance cross-fades to loading, not daiji, while the idle clip plays; within
        // this class daiji returns only through OnEnable.
        if (isDancing)
        {
            isDancing = false;
            spire.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            spire.GetComponent<Animation>().CrossFade("loading");
            m_source.clip = daijiClip;
            m_source.Play();
            foreach (var item in ps)
            {
                item.Stop();
            }
        }
        else
        {
            isDancing = true;
            spire.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            spire.GetComponent<Animation>().CrossFade("Dance");
            m_source.clip = tiaowuClip;
            m_source.Play();
            foreach (var item in ps)
            {
                item.Play();
            }

        }
        // Toggles that arrive during this second are dropped, not queued.
        yield return new WaitForSeconds(1f);
        misPlaying = false;
    }
}
