/*
 * Steps a dragon model through a cycle on each image-found event: on the ground, take-off then
 * flying, breathing fire or ice, and back to the ground. NowAnimation holds the next step, and the
 * inherited misPlaying flag blocks new events until the current step's coroutine clears it. The
 * breath type comes from the average colour of a patch of the target image, read from MainManarge
 * and cached in m_corlor. long1 shows the ground animations and long2 the flight ones.
 */
using UnityEngine;
using System.Collections;

public class FiredragonControler: ModelClick, ControlInterface
{
	//游幼龙
	public GameObject long1;
	//飞翔幼龙
	public GameObject long2;
	//喷吐部位
	public ParticleSystem penhuo;
	//火焰喷发部位
	public ParticleSystem Huoyan;
	//喷吐部位
	public ParticleSystem penbing;
	//冰冻部位
	public ParticleSystem bingdong;
	public GameObject Emptyobj;
    public AudioSource m_source;
    //等待音效
    public AudioClip m_longDJ;
    //起飞音效
    public AudioClip m_longQF;
    //喷火音效
    public AudioClip m_longPH;
    //飞翔音效
    public AudioClip m_longFX;
    //喷冰音效
    public AudioClip m_longPB;
    //名字
    private string NowAnimation = "dimian";
    MainManarge m_main;
    string m_corlor = string.Empty;
    // Use this for initialization
	void Start ()
	{
        misPlaying = false;
        NowAnimation = "dimian";
        long1.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        long2.GetComponent<Animation>().wrapMode = WrapMode.Loop;
       
         Emptyobj.SetActive(false);
        long1.SetActive(true);
        long2.SetActive(false);
        //播放等待音效
        m_source.clip = m_longDJ;
        m_source.Play();

        InitControl();
        m_main = gameObject.GetComponentInParent<MainManarge>();
	
	}
    /// <summary>
    /// Puts the model back in its ground state, mirroring Start, so the cycle starts over when the
    /// object is shown again.
    /// </summary>
    private void OnDisable()
    {
        misPlaying = false;
        NowAnimation = "dimian";
        long1.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        long2.GetComponent<Animation>().wrapMode = WrapMode.Loop;

        Emptyobj.SetActive(false);
        long1.SetActive(true);
        long2.SetActive(false);
        //播放等待音效
        m_source.clip = m_longDJ;
        m_source.Play();
    }
    //标准事件实现
    public void InitControl()
    {
        if(transform.parent != null)
            gameObject.GetComponentInParent<ImageEvent>().m_change = this;
    }
    public void ChangeImageFindEvent()
    {
        if (!misPlaying)
        {
            StartCoroutine(ChangAnimation());
        }
    }

    //内部控制实现
    public override IEnumerator ChangAnimation()
    {
        misPlaying = true;
        switch (NowAnimation)
        {
            case "dimian":
                long1.SetActive(true);
                long2.SetActive(false);
                long1.GetComponent<Animation>().wrapMode = WrapMode.Once;
                long1.GetComponent<Animation>().CrossFade("qifei");
                //播放起飞音效
                m_source.clip = m_longQF;
                m_source.Play();
                // misPlaying stays true until changLong2 swaps to the flying model 3 s later.
                StartCoroutine(changLong2());
                NowAnimation = "feixing";
                break;
            case "qifei":
                break;
            case "feixing":
                long1.SetActive(false);
                long2.SetActive(true);
                long2.GetComponent<Animation>().wrapMode = WrapMode.PingPong;
                long2.GetComponent<Animation>().CrossFade("penghuo");
                StartCoroutine(ChosePenHOrB());
                NowAnimation = "penghuo";
                // The fire or ice step locks further events for 4 s; the return to the ground
                // locks them for 2 s.
                yield return new WaitForSeconds(4.0f);
                misPlaying = false;
                break;
            case "penghuo":
                Emptyobj.SetActive(false);
                long1.SetActive(true);
                long2.SetActive(false);
                long1.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                long1.GetComponent<Animation>().CrossFade("daiji");
                //播放等待音效
                m_source.clip = m_longDJ;
                m_source.Play();
                NowAnimation = "dimian";
                yield return new WaitForSeconds(2.0f);
                misPlaying = false;
                break;
        }
    }
    private IEnumerator changLong2()
    {
        yield return new WaitForSeconds(3);
        // Both breath emitters are stopped so no earlier fire or ice shows during flight.
        long1.SetActive(false);
        long2.SetActive(true);
        penhuo.Stop();
        penbing.Stop();
        long2.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        long2.GetComponent<Animation>().CrossFade("feixiang");
        //播放飞翔音效
        m_source.clip = m_longFX;
        m_source.Play();
        misPlaying = false;
    }

    private IEnumerator ChosePenHOrB()
    {
        //获得颜色
        if(m_corlor.Equals(string.Empty))
            m_corlor = GetLongColor();
        bool isRed = true;
        switch (m_corlor )
        {
            case "Red":
                isRed = true;
                break;
            case "Blue":
                isRed = false;
                break;
            default:
                //以50%的概率产生不同的结果
                    if (Random.Range(1, 20) > 10)
                    {
                        isRed = true;
                    }
                    else
                    {
                        isRed = false;
                    }
                break;
        }
        if (isRed)
        {
            //播放喷火音效
            m_source.clip = m_longPH;
            m_source.Play();
            Emptyobj.SetActive(true);
            penhuo.Play();
            penbing.Stop();
            // The mouth effect starts first and the fire or ice effect half a second later; each
            // branch stops the other colour's emitters.
            yield return new WaitForSeconds(0.5f);
            Huoyan.Play();
            bingdong.Stop();
        }
        else
        {
            //播放喷冰音效
            m_source.clip = m_longPB;
            m_source.Play();
            Emptyobj.SetActive(true);
            penbing.Play();
            penhuo.Stop();
            yield return new WaitForSeconds(0.5f);
            bingdong.Play();
            Huoyan.Stop();
        }
    }
    string GetLongColor()
    {
        Debug.Log("StarColorRecognition+++++++3");
        if (m_main)
        {
            Texture2D t=m_main.TargetImage();
            //采样  这里采集了中部周边的一些点  应该不是最优的  最优的绝对可以再优化！
            Color[] color;
            // Reads a 40x40 block whose corner is at (100, 272), with all four figures divided by
            // ImageCutManarge.scale.
            color = t.GetPixels(100 / ImageCutManarge.scale, 272 / ImageCutManarge.scale, 40 / ImageCutManarge.scale, 40
                / ImageCutManarge.scale);
            //判断

            int length = color.Length;
            float r=0, g=0, b=0;
            foreach (Color c in color)
            {
                //舍弃掉不准确的数据
                if((c.r+c.g+c.b!=0&&c.r+c.g+c.b<2.5))
                {
                    r = r + c.r;
                    g = g + c.g;
                    b = b + c.b;
                }
            }
            r=r/length;g=g/length;b=b/length;
            Debug.Log("rgb=r:"+r+" g:"+g+" b:"+b);
            // Red needs red above blue, green below 0.6 and some blue; Blue needs the reverse with
            // some red; anything else is UnKnown.
            if (r > b && g < 0.6f &&  b > 0)
                m_corlor = "Red";
            else if (r < b && g < 0.6f && r > 0)
                m_corlor = "Blue";
            else
                m_corlor = "UnKnown";
                
            
        }
        else
        {
            // Without a MainManarge the result stays empty, so ChosePenHOrB asks again on the next
            // breath and uses the random branch meanwhile.
            m_corlor = string.Empty;
            
        }
        Debug.Log("苹果的颜色是：" + m_corlor);
        return m_corlor;
    }
}
