/*
 * Plays a two-step sequence on image-found events. The first step flies feilong off and leaves
 * dandan waiting; the second hatches xiaoyilong from dandan and brings feilong back to idle.
 * NowAnimation picks the step and is advanced as soon as a step begins. The inherited misPlaying
 * flag blocks new events until the step's waits finish.
 */
using UnityEngine;
using System.Collections;

public class PterosaurControler: ModelClick, ControlInterface
{
    //飞龙
    public GameObject feilong;
    //小翼龙
    public GameObject xiaoyilong;
    //蛋蛋
    public GameObject dandan;
    public AudioSource m_source;
    //等待音效
    public AudioClip m_longZW;
    //起飞音效
    public AudioClip m_longFZ;
    //孵化音效
    public AudioClip m_FH;
    //蛋蛋等待音效
    public AudioClip m_danDJ;
    //小恐龙试着爆音效
    public AudioClip m_XLSZB;
    //名字
    private string NowAnimation = "daiji";
    // Use this for initialization
    void Start ()
    {
        InitControl();
    }

    void OnEnable()
    {
        // Resetting here rather than only in Start means each reactivation restarts from the daiji
        // step with feilong visible.
        NowAnimation = "daiji";
        misPlaying = false;
        feilong.SetActive(true);
        feilong.GetComponent<Animation>().wrapMode = WrapMode.PingPong;
        feilong.GetComponent<Animation>().CrossFade("daiji");
        //播放等待音效
        m_source.clip = m_longZW;
        m_source.Play();
    }

    //标准事件实现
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

    //实现内部的控制功能
    public  override IEnumerator ChangAnimation()
    {
        misPlaying = true;
        // nowlong refers to feilong, whose Animation is still queried after that object is hidden.
        GameObject nowlong = feilong;
        switch (NowAnimation)
        {
            case "daiji":
                feilong.GetComponent<Animation>().CrossFade("feizou");
                //播放起飞音效
                m_source.clip = m_longFZ;
                m_source.Play();
                NowAnimation = "feizou";
                // The flight clip gets 5 s before dandan's waiting sound plays and feilong is
                // hidden.
                yield return new WaitForSeconds(5.0f);
                //播放等候音效
                m_source.clip = m_danDJ;
                m_source.Play();
                feilong.SetActive(false);
                // misPlaying is cleared only after AnimationJustStop finishes with the feizou
                // clip.
                yield return AnimationJustStop(nowlong.GetComponent<Animation>(), NowAnimation);
                misPlaying = false;
                break;
            case "feizou":
                
                dandan.GetComponent<Animation>().wrapMode = WrapMode.Once;
                dandan.GetComponent<Animation>().CrossFade("fuhua");
                //播放孵化音效
                m_source.clip = m_FH;
                m_source.Play();
                // The hatching step runs 3.2 + 7 + 2 + 0.5 = 12.7 s before accepting another
                // event.
                yield return new WaitForSeconds(3.2f);
                xiaoyilong.GetComponent<Animation>().wrapMode = WrapMode.Once;
                xiaoyilong.GetComponent<Animation>().CrossFade("baobaopachu");
                yield return new WaitForSeconds(7.0f);
                //小恐龙试着爆
                m_source.clip = m_XLSZB;
                m_source.Play();
                yield return new WaitForSeconds(2.0f);
                feilong.SetActive(true);
                feilong.GetComponent<Animation>().CrossFade("daiji");
                // xiaoyilong idles in PingPong mode after hatching, while feilong keeps the
                // PingPong mode set in OnEnable.
                xiaoyilong.GetComponent<Animation>().wrapMode = WrapMode.PingPong;
                xiaoyilong.GetComponent<Animation>().CrossFade("daiji");
                dandan.GetComponent<Animation>().wrapMode = WrapMode.Once;
                dandan.GetComponent<Animation>().CrossFade("fuhua");
                yield return new WaitForSeconds(0.5f);
                dandan.GetComponent<Animation>().Stop();
                misPlaying = false;
                //播放等待音效
                m_source.clip = m_longZW;
                m_source.Play();
                NowAnimation = "daiji";
                break;
        }


    }
}
