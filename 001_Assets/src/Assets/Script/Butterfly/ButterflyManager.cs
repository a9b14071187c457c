/*
 * Cycles a silkworm model through four stages on each tap or image-recognition event: silkworm,
 * cocoon, butterfly hatching and flying to the treetop, then butterfly idling with two extra
 * butterflies. The ChangeState string is the only stage record. ChangAnimation reads it, swaps the
 * active child objects and sounds, and writes the next stage. Update handles taps, moves the
 * cocoon-butterfly group while ismove is set, and calls OtherButter every frame. A 1 s touchTime
 * throttle gates taps, and isEnable stays false from the hatch until MoveToTreeTop lands the
 * butterfly. Input is also ignored while GUIManarge reports a video playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ButterflyManager : MonoBehaviour,ControlInterface {

    /*
     * state有chan(蚕),yong(茧),hudiedaiji(蝴蝶刚变),hudiefei(蝴蝶飞),转换效果
     * 用布尔值控制蚕变成茧的效果
     */
    public GameObject yongdie; //整个蚕蛹蝴蝶对象
    public GameObject hudie;  //单个蝴蝶对象
    public GameObject yong;  //单个茧对象
    public GameObject chong;  //单个蚕对象
    public ParticleSystem sankai;  //散开粒子特效
    public AudioSource source;
    public AudioClip chongpa;
    public AudioClip pojian;
    public AudioClip hudiedaiji;
    public AudioClip hudiefeixing;
    public GameObject chongBone;   //当前飞行的蝴蝶的当前位置+微调，调整至蚕头部
    public GameObject TreeTopPoint; //树顶点，飞行终点
    public GameObject HudiePoint;    //当前飞行的蝴蝶的最终位置，即桑树下
    public GameObject OtherButterA;   //其余蝴蝶对象
    public GameObject OtherButterB;
    /// <summary>
    /// ChangAnimation advances the stages in a ring: chan to yong to hudiedaiji to hudiefei and
    /// back to chan. OtherButter also reads this field every frame.
    /// </summary>
    public string ChangeState = "chan";//使用"chan","yong","hudiedaiji","hudiefei"，表示蚕，茧，蝴蝶

    /// <summary>
    /// Makes OtherButter start the two extra butterflies' animations once per entry into "hudiefei"
    /// instead of every frame.
    /// </summary>
    private bool isFly; //是否已播放过待机动画
    /// <summary>
    /// Only ChangeImageFindEvent checks this. The tap path in Update is gated by touchTime and
    /// isEnable instead.
    /// </summary>
    private bool misPlaying; //防式再次进入动画
    private float touchTime; //判断时间
    /// <summary>
    /// Set false when the cocoon hatches and set true again only at the end of MoveToTreeTop, so
    /// taps cannot change stage during the flight.
    /// </summary>
    private bool isEnable; //是否可以再次改变状态，在蛾产卵之前不可被改变
    private bool ismove;//蝴蝶是否要移动
    private Vector3 v3; //当朝树顶移动的向量
    private GUIManarge guiManger;
    private bool isVideo = false;
    // Use this for initialization
	void Start () {
        misPlaying = false;
        chong.SetActive(true);
        ismove = false;
        ChangeState = "chan";
        yongdie.SetActive(false);
        source.clip = chongpa;
        source.Play();
        isEnable = true;
        InitControl();
        guiManger = GameObject.Find("ARCamera").GetComponent<GUIManarge>();


	}

    /// <summary>
    /// Restores the silkworm stage so re-enabling starts again from "chan". Unlike Start, it only
    /// assigns the clip and does not play it.
    /// </summary>
    void OnDisable()
    {
        misPlaying = false;
        chong.SetActive(true);
        ismove = false;
        ChangeState = "chan";
        yongdie.SetActive(false);
        source.clip = chongpa;
        isEnable = true;
    }
	
	// Update is called once per frame
	void Update () {
        touchTime -= Time.deltaTime;
        // isVideo is refreshed at the end of Update, so this check uses the value from the
        // previous frame.
        if(isEnable&&!isVideo) 
        if(Input.GetKey(KeyCode.Mouse0)&&touchTime<=0) //触屏判断
        {
            // Taps are normalised to a 1136-unit screen height, and the bottom 130 units are
            // ignored. For example, y = 120 on a 960-pixel screen gives 120/960*1136 ≈ 142, which
            // is above 130 and accepted.
            if ((Input.mousePosition.y / Screen.height) * 1136 > 130)
            {
                // Holding the button would otherwise trigger a stage change every frame; this
                // allows at most one per second.
                touchTime = 1;
                StartCoroutine(ChangAnimation());
            }
        }

        if (ismove) //移动部分
        {
            
            // Re-aims the group at the treetop every frame, so the heading follows the target
            // while v3 moves it along a fixed world direction.
            yongdie.transform.LookAt(TreeTopPoint.transform);
            yongdie.transform.Translate(v3 * Time.deltaTime,Space.World);
        }

        OtherButter();

        if (guiManger.GetIsVideo())//视频播放则锁定
        {
            isVideo = true;
        }
        else
        {
            isVideo = false;
        }

	}
    void OnEnable() {
     
    }


    /// <summary>
    /// Registers this component as the parent ImageEvent's m_change, which is how image-found
    /// events reach ChangeImageFindEvent.
    /// </summary>
    public void InitControl()
    {
        this.gameObject.GetComponentInParent<ImageEvent>().m_change = this;
    }

    public void ChangeImageFindEvent()
    {
        if (!misPlaying)
            StartCoroutine(ChangAnimation());
    }

    public IEnumerator ChangAnimation()//转换状态
    {
        misPlaying = true;
        switch (ChangeState) {
            case "chan" : 
                ChangeState = "yong";                     //破裹出蚕蛹
                chong.SetActive(false);
                yongdie.SetActive(true);
                yong.SetActive(true);
                hudie.SetActive(false);
                // Places the cocoon at the silkworm's head bone, lowered by 0.007 on y.
                yongdie.transform.position = chongBone.transform.position - new Vector3(0, 0.007f, 0); //头部调整
                sankai.Stop();
                source.Stop();
    
                break;
            case "yong":  
                isEnable = false;
                ChangeState = "hudiedaiji";                      //刚成蛹待机
                chong.SetActive(false);
                yongdie.SetActive(true);
                yong.SetActive(false);
                hudie.SetActive(true);
                sankai.Play();
                hudie.GetComponent<Animation>().wrapMode = WrapMode.Once; //控制循环播放模式
                hudie.transform.localPosition = Vector3.zero;
                hudie.GetComponent<Animation>().Play("pj1");
                source.clip = pojian;
                source.Play();
                // Hatching plays "pj1", then "qifei" after 0.7 s, then the looping "feixing" after
                // another 0.7 s, 1.4 s in total.
                yield return new WaitForSeconds(0.7f);
                hudie.GetComponent<Animation>().wrapMode = WrapMode.Once; //控制循环播放模式
                hudie.GetComponent<Animation>().CrossFade("qifei");
                yield return new WaitForSeconds(0.7f);
                hudie.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                hudie.GetComponent<Animation>().CrossFade("feixing");
                // Not awaited. The switch falls through to the 2 s wait while the flight runs on
                // its own.
                StartCoroutine(MoveToTreeTop());     //移动动画
                break;
                

            case "hudiedaiji": 
                ChangeState = "hudiefei";                      //盖子释放抖动
                chong.SetActive(false);
                yongdie.SetActive(true);
                yong.SetActive(false);
                hudie.SetActive(true);
                sankai.Stop();
                hudie.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                yongdie.transform.localPosition = Vector3.up*0.015f;    
                hudie.GetComponent<Animation>().Play("dfj");  //待机动画
                source.clip = hudiefeixing;
                source.Play();
                break;                    

            case "hudiefei": 
                ChangeState = "chan";                          //飞行复位
                hudie.transform.localPosition = Vector3.zero;
                hudie.transform.FindChild("Bone051").localPosition = Vector3.zero + new Vector3(0, -0.0163151f, 0);  //头部调整
                chong.SetActive(true);
                yongdie.SetActive(false);
                yong.SetActive(false);
                hudie.SetActive(false);
                sankai.Stop();
                source.clip = chongpa;
                source.Play();
                break;
               
        }
            // Every stage holds misPlaying for a further 2 s; the "yong" stage therefore holds it
            // 3.4 s in total.
            yield return new WaitForSeconds(2);
            misPlaying = false;
       
    }
    /// <summary>
    /// Flies the group toward TreeTopPoint at a speed scaled by this object's size, then snaps it
    /// to HudiePoint and starts the idle animation and sound.
    /// </summary>
    private IEnumerator MoveToTreeTop() //当前飞行的蝴蝶向树是飞行
    {
        
        ismove = true;
        // Speed is lossyScale.x / 50 units per second. With scale 1 and a distance of 0.1, speed
        // is 0.02 and the wait below is 0.1 / 0.02 = 5 s.
        v3 = (TreeTopPoint.transform.position - yongdie.transform.position).normalized * transform.lossyScale.x / 50; //长度根据尺寸调整
        yongdie.transform.RotateAround(yongdie.transform.position, Vector3.up, 180); //初始转180度，移动完毕后就回不了方向
        float time = Vector3.Distance(TreeTopPoint.transform.position, yongdie.transform.position) / Vector3.Magnitude(v3);
        yield return new WaitForSeconds(time); //计算运动时间
        ismove = false;
        yongdie.transform.RotateAround(yongdie.transform.position,Vector3.up,180); //运动结束后恢复初始姿态
        // The flight ends at the treetop; this jump moves the butterfly to the point under the
        // tree.
        yongdie.transform.position = HudiePoint.transform.position; //并到下一个点上，到桑树下，开始播放动画
        hudie.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        hudie.GetComponent<Animation>().Play("daiji");
        yongdie.transform.localEulerAngles = Vector3.zero;
        yongdie.transform.position = HudiePoint.transform.position;
        source.clip = hudiedaiji;
        source.Play();
        // Re-opens tap input, which was closed when the cocoon hatched.
        isEnable = true;
    }


    /// <summary>
    /// Shows the two extra butterflies only in the "hudiefei" stage and hides them in every other
    /// stage. isFly limits their animation start to the first frame of that stage.
    /// </summary>
    public void OtherButter() {
        if (ChangeState.Equals("hudiefei"))
        {
            if (!isFly) 
            {
                OtherButterA.SetActive(true);
                OtherButterB.SetActive(true);
                // Starting "pj" at 90% means only its last tenth plays before the crossfade into
                // "dfj".
                OtherButterA.GetComponent<Animation>()["pj"].normalizedTime = 0.9f;//再次打开时，初始化动画设定
                OtherButterB.GetComponent<Animation>()["pj"].normalizedTime = 0.9f;//动画飞快播完
                OtherButterA.GetComponent<Animation>().Play("pj");                  //突然展翅进入飞行
                OtherButterB.GetComponent<Animation>().Play("pj");
                OtherButterA.GetComponent<Animation>()["dfj"].normalizedTime = 0.3f; //根据两只蝴蝶进入待机的先后顺序，调整进入时的时间状态，使搧翅频率不一致，显得更自然
                OtherButterB.GetComponent<Animation>()["dfj"].normalizedTime = 0.6f;
                OtherButterA.GetComponent<Animation>().CrossFade("dfj");
                OtherButterB.GetComponent<Animation>().CrossFade("dfj");
                isFly = true;
            }
        }
        else
        {
            OtherButterA.SetActive(false);
            OtherButterB.SetActive(false);
            isFly = false;
        }
    }



}
