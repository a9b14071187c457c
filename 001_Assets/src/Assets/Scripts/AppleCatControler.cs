/*
 * Plays a cat reaction when the parent ImageEvent reports a change. The colour of a small region
 * of the target image is sampled once, classed as Red, Green or UnKnown, and that class picks
 * which animation and voice clips run. InitControl registers this object as the event's m_change,
 * ChangeImageFindEvent starts ChangAnimation only while misPlaying is false, and the coroutine
 * holds that flag until the idle loop is restored. The class is cached in m_corlor, so later
 * events reuse it without sampling again.
 */
using Qualcomm.Vuforia.UnityExtensions;
using System.Collections;
using UnityEngine;

public class AppleCatControler : ModelClick, ControlInterface
{
    public AudioClip suanClip;
    public AudioClip tianClip;
    public AudioClip hongse;
    public AudioClip lvse;
    public AudioClip buzhidao;

    public AudioSource m_source;
    public GameObject Cat;

    private MainManarge m_main;
    private string m_corlor = string.Empty;


    private string corlorCode;

	void Start ()
    {

        InitControl();
        m_main = this.gameObject.GetComponentInParent<MainManarge>();
    }
    private void OnEnable()
    {
        // Deactivating the object halts its coroutines, so the flag is cleared here; otherwise an
        // interrupted ChangAnimation would leave it set and ChangeImageFindEvent would never start
        // another.
        misPlaying = false;
        Cat.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        Cat.GetComponent<Animation>().CrossFade("daiji");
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
    public string GetAppleColor()
    {
        Debug.Log("StarColorRecognition+++++++3");
        if (m_main)
        {
        Color[] colors = m_main.TargetImage().GetPixels(378 / ImageCutManarge.scale, 224 / ImageCutManarge.scale,
            64 / ImageCutManarge.scale, 33 / ImageCutManarge.scale);
        int size = colors.Length;
        float r = 0, g = 0, b = 0;

        foreach (Color corlor in colors)
        {
            // Pure black (sum 0) and pure white (sum 3) pixels are left out of the sums, but size
            // still counts them, so they pull each average toward zero.
            if ((corlor.r + corlor.g + corlor.b) != 0 && (corlor.r + corlor.g + corlor.b) != 3)
            {
                r += corlor.r;
                g += corlor.g;
                b += corlor.b;
            }
        }

        r = r / size;
        g = g / size;
        b = b / size;

        Debug.Log("rgb=r:" + r + " g:" + g + " b:" + b);

        // Example: averages r 0.6, g 0.3, b 0.2 give Red; r 0.3, g 0.5, b 0.2 give Green; blue of
        // 0.6 or more, or equal r and g, gives UnKnown.
        if (r > g && b < 0.6f && g > 0)
        {
            m_corlor = "Red";
        }
        else if (r < g && b < 0.6f && r > 0)
        {
            m_corlor = "Green";
        }
        else
        {
            m_corlor = "UnKnown";
        }
        }
        else
        {
            // Without a MainManarge parent the result is empty, so ChangAnimation falls to its
            // default branch and samples again on the next event.
            m_corlor=string.Empty;
        }
        Debug.Log("苹果的颜色是：" + m_corlor);

        return m_corlor;
    }

    public override IEnumerator ChangAnimation()
    {
        // Only an empty m_corlor triggers sampling, so the first Red, Green or UnKnown result
        // sticks for later events.
        if(m_corlor.Equals(string.Empty))
        {
            m_corlor = GetAppleColor();
        }
        misPlaying = true;
        Cat.GetComponent<Animation>().wrapMode = WrapMode.Once;
        switch (m_corlor)
        {
            case "Red":
                Cat.GetComponent<Animation>().CrossFade("haochi");
                m_source.clip = hongse;
                m_source.Play();
                yield return new WaitForSeconds(2.3f);
                m_source.clip = tianClip;
                m_source.Play();
                break;
            case "Green":
                Cat.GetComponent<Animation>().CrossFade("buhaochi");
                m_source.clip = lvse;
                m_source.Play();
                yield return new WaitForSeconds(2.3f);
                m_source.clip = suanClip;
                m_source.Play();
                break;
            default:
                Cat.GetComponent<Animation>().CrossFadeQueued("mihuo");
                m_source.clip = buzhidao;
                m_source.Play();
                yield return new WaitForSeconds(4.3f);
                break;
        }
        // The flag stays set for 4.0 s after Red or Green (2.3 + 1.7) and 6.0 s otherwise (4.3 +
        // 1.7).
        yield return new WaitForSeconds(1.7f);
        misPlaying = false;
        Cat.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        Cat.GetComponent<Animation>().CrossFade("daiji");
    }
}
