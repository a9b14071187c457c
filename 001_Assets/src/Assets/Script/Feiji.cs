/*
 * Toggles an aircraft between taking off and landing when it is tapped or its image is found.
 * Activition picks a coroutine from the inherited state field. Each coroutine plays a spoken cue,
 * waits for it, starts the aircraft animation and broadcasts the new FeijiState to changjing so
 * its children update. CheckAnimation then waits for the animation to finish: after a takeoff it
 * switches to the flying loop and engine sound, and in either case it clears the flags so the next
 * activation is accepted.
 */
using UnityEngine;
using System.Collections;

public class Feiji : Jichang, ControlInterface {
 private Transform feiji;
 private Ray ray;
 private RaycastHit hit;
 /// <summary>
 /// True from activation until CheckAnimation sees the triggered animation end. While it is true,
 /// taps and image events are ignored.
 /// </summary>
 private bool isActivity;
 /// <summary>
 /// Set only once a coroutine has started the aircraft animation, so CheckAnimation does not react
 /// to the idle gap during the long voice wait.
 /// </summary>
 private bool lockCondition;
 private Animation feiji_ani;
 public GameObject changjing;
 private AudioSource feiji_aud;
 public AudioClip qifeiyuyin;
 public AudioClip jiangluoyuyin;
 public AudioClip qifei;
 public AudioClip jiangluo;
 public AudioClip engine;
 // Use this for initialization
 void Start ()
    {
        feiji = transform;
        state = FeijiState.onTheGround;
     feiji_ani= GetComponent<Animation>(); //飞机一些状态数据
     feiji_aud=GetComponent<AudioSource>();
     lockCondition=false;
     isActivity=false;
     InitControl();
    }
 /// <summary>
 /// Broadcasts reset so the scene returns to its start, and puts the aircraft back on the ground.
 /// </summary>
 void OnDisable()
 {
     isActivity = false;
     changjing.BroadcastMessage("SetState", FeijiState.reset);
     feiji_ani.Play("idle");
     feiji_aud.clip=null;
     state = FeijiState.onTheGround;
 }

 /*
  * 实现接口，将飞机绑定进场景
  * */
 public void InitControl()
 {
     this.gameObject.GetComponentInParent<ImageEvent>().m_change = this;
 }

 /*
  * 实现接口，收到场景被识别广播时改变飞机状态
  * */
 public void ChangeImageFindEvent()
 {
     if(!isActivity)
     Activition();
 }

 void Update()
 {
     TouchFeiji();
     CheckAnimation();
 }
 void TouchFeiji()
 {
     if (Input.GetKeyDown(KeyCode.Mouse0)&&!isActivity)//进入判断飞机是否被点击
     {
         ray = Camera.main.ScreenPointToRay(Input.mousePosition); //屏幕坐标变换到世界坐标
         // The ray reaches 1000 units, and only a hit on the object named "feiji001_001" counts.
         if (Physics.Raycast(ray, out hit, 1000) && hit.transform.name.Equals("feiji001_001")) //能否投射到飞机本身
         {
             Activition();
         }
     }
 }
 public void Activition() {
     if (state == FeijiState.inTheAir) //如果飞机在空中，则调用降落
     {
         feiji_aud.clip = null;
         StartCoroutine(Jiangluo());
     }
     else
     {
         StartCoroutine(Qifei());
     }
     isActivity = true;
 }

 IEnumerator Qifei() //飞机起飞
 {
     feiji_aud.PlayOneShot(qifeiyuyin);
     // The 17 s wait covers the spoken takeoff cue before the animation starts.
     yield return new WaitForSeconds(17); //等待引擎声停后起飞
     feiji_ani.Play("qifei");
     feiji_aud.PlayOneShot(qifei);
     // This AudioSource.Play overload takes a delay measured in samples, not seconds.
     feiji_aud.Play(132000);
     // Listeners under changjing, such as the runway, receive this through their SetState method.
     changjing.BroadcastMessage("SetState",FeijiState.inTheAir);
     lockCondition = true;
 }
 IEnumerator Jiangluo() //飞机降落
 {
     feiji_aud.PlayOneShot(jiangluoyuyin);
     yield return new WaitForSeconds(16.5f);
     feiji_ani.Play("jiangluo");
     feiji_aud.PlayOneShot(jiangluo);
     changjing.BroadcastMessage("SetState", FeijiState.onTheGround); //播放动画和声音同时通知场景调用降落
     lockCondition = true;
     // The 13 s wait lets the landing sound run before the source is paused.
     yield return new WaitForSeconds(13);
     feiji_aud.Pause();
 }
 private void CheckAnimation()
 {
     // All three conditions must hold, so this block runs once per activation, on the first frame
     // after the takeoff or landing animation stops.
     if (isActivity && !feiji_ani.isPlaying && lockCondition) //当飞机被点击触发并且飞机动画播放结束时
     {
         if (state == FeijiState.inTheAir)
         {
             feiji_ani.Play("feixing"); //如果成功起飞就播放飞行时的动画
             feiji_aud.clip = engine;  //改变飞机音乐
             feiji_aud.Play();
         }
         
         isActivity = false;
         lockCondition = false;
     }
 }

}
