/*
 * Drives an AR character that dances, changes costume and reacts to voice commands, with its
 * buttons drawn in immediate-mode GUI laid out on a 640x1136 reference screen and rotated to
 * follow device orientation. Holding the record button starts speech recognition once per press,
 * and lifting all touches stops it and arms a 4.5 second timeout. StartHandel receives the
 * recognized text, cancels the timeout and picks a reply clip or an action. The shapeshift
 * coroutine swaps the cloth set partway through and then restores idle or dance according to
 * isdance. The code indexes clip up to 6 and ChangeObjs up to 8, so they need at least seven and
 * nine entries.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class LittleFairyControler : MonoBehaviour,HandelVoiceInterface,ControlInterface{
	/// <summary>
	/// Reference layout size; scale = Screen / reference, e.g. a 1080-pixel-wide screen gives 1080
	/// / 640 = 1.6875.
	/// </summary>
	private float m_fScreenWidth = 640;
	private float m_fScreenHeight = 1136;
	/// <summary>
	/// One-shot latch so srartrec runs once per press; it is re-armed only when the touches end.
	/// </summary>
	private bool isstart = true;
	public GameObject LittleFairyCloths;
	public GameObject LittleFairy;
	public GameObject[] ChangeObjs;
	public AudioSource souds;
	public ParticleSystem ChangeEffect;
	public GameObject Emptyobj;
	
	private bool isdance;
	private int clothIndex;	
	public GUISkin skin;
	
	public AudioSource Gongzhusouds ;
	public AudioClip[] clip;
	
	public Texture2D huatongTexture;
	
	private bool isrec;
	
	private float m_fScaleWidth;
	private float m_fScaleHeight;

	private Matrix4x4 m_matrix;
	
	private float m_angle;
	/// <summary>
	/// Stays false while waiting for a recognition result, and overTime counts down the seconds
	/// left.
	/// </summary>
	private bool isSuccss;
	private float overTime;
	
	void Start () {
		m_fScaleWidth = Screen.width / m_fScreenWidth;
		m_fScaleHeight = Screen.height /m_fScreenHeight;
		
		m_matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (m_fScaleWidth,m_fScaleHeight,1));
		
		// The first ChangeCloth call, from clothIndex 0, shows the first set and moves the index
		// to 1.
		InitControl();
		ChangeCloth();
		isSuccss = true;
		overTime = 0;
	}
	/// <summary>
	/// Runs on every enable, so the character always comes back idle with effects and sound off.
	/// </summary>
	void OnEnable(){
		isdance = false;
		LittleFairyCloths.GetComponent<Animation>().wrapMode = WrapMode.Loop;
		LittleFairy.GetComponent<Animation>().wrapMode = WrapMode.PingPong;
		LittleFairy.GetComponent<Animation>().CrossFade("daiji");
		
		Emptyobj.SetActive(false);
		souds.Stop();
	}
	//override the InitControl in ControlInterface
	public void InitControl(){
		// Registers this object as the parent ImageEvent's m_change so that event can reach
		// ChangeImageFindEvent.
		if(transform.parent!=null){
			gameObject.GetComponentInParent<ImageEvent>().m_change=this;
		}
	}
	
	//fond
	public void ChangeImageFindEvent(){		
		// The integer Range excludes 20, so 11..19 (9 of 19 values) toggle the dance and 1..10 (10
		// of 19) shapeshift.
		int index = Random.Range(1,20);	
		
		if(index >10){
			danceBtnCB();
		}
		else{
			StartCoroutine(shapeshift());
		}
		
	}
	
	void OnGUI()
	{
		
		// With the front camera active, the buttons are not drawn and checkRec does not run.
		if(!ARGUIManarge.isCmaera_Front()){
			FreshButtonAngle();
			if(IOSManager.isCanShowUI()){
				GUI.matrix = m_matrix;
				GUI.skin = skin;
				if(GUI.Button(BtnPoint(130,900,115,115,true),string.Empty,"DanceBtn")){
					danceBtnCB();
				}
				if(GUI.Button(BtnPoint(530,900,115,115,true),string.Empty,"HZBtn")){
					StartCoroutine(shapeshift());
				}
				// RepeatButton reports true on every frame it is held, so isrec stays set for the
				// whole press.
				if(GUI.RepeatButton(BtnPoint(330,900,150,150,true),string.Empty,"RECBtn")){
					isrec = true;
				}
			}
			checkRec();
		}

	}
	
	private void checkRec(){
		if(isrec){
			GUI.DrawTexture(BtnPoint(320,400,320,320,true),huatongTexture);
			// Release is detected by there being no touches, which stops recognition and starts
			// the timeout.
			if(Input.touchCount == 0){
				isrec = false;
				isstart = true;
				stopRec();
				overTime = 4.5f;
				isSuccss = false;
			}
		}
		

		if(overTime >0){
            if(Event.current.type == EventType.Repaint) overTime -= Time.deltaTime; //OnGUI每帧调用多次，只在Repaint时计时
			// The timeout ran out with no StartHandel call, so the request is cancelled,
			// ARCamera's audio plays and an error box is shown.
			if(overTime <=0 && isSuccss ==false){
				isSuccss = true;
				InterfaceManager.CancelREC();
				GameObject.Find("ARCamera").GetComponent<AudioSource>().Play();
				IOSManager.ShowBox("Error", "您当前网络不稳定，请重试", string.Empty, string.Empty);
			}
		}
		if(isrec && isstart){
            isstart = false;
			// When offline, the box is shown instead; isstart stays false until release, so there
			// is no retry within the same press.
			if(Application.internetReachability == NetworkReachability.NotReachable){
				IOSManager.ShowBox("Error", "语音功能需要联网，请检测网络是否连接!", string.Empty, string.Empty);
			}else{
				srartrec();
			}

        }
	}
	
	public void danceBtnCB(){
		if(isdance){
			isdance = false;
			LittleFairy.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			LittleFairy.GetComponent<Animation>().CrossFade("daiji");
			Emptyobj.SetActive(false);
			souds.Stop();
		}
		else{
			isdance = true;
			dance();
		}
	}
	
	/// <summary>
	/// Leaves isdance unchanged; only danceBtnCB flips that flag.
	/// </summary>
	private void dance(){
		Gongzhusouds.clip = clip[3];
		Gongzhusouds.Play();
		LittleFairy.GetComponent<Animation>().wrapMode = WrapMode.PingPong;
		LittleFairy.GetComponent<Animation>().CrossFade("tiaowu1");
		Emptyobj.SetActive(false);
		souds.Stop();		
	}
	
	/// <summary>
	/// Timeline: effect, sounds and the "zhuanshen" clip at 0 s, cloth swap at 1.5 s, restore at
	/// 2.0 s.
	/// </summary>
	public IEnumerator shapeshift(){
		
		LittleFairy.GetComponent<Animation>().wrapMode = WrapMode.Once;
		LittleFairy.GetComponent<Animation>().CrossFade("zhuanshen");
		Emptyobj.SetActive(true);
		ChangeEffect.Play();
		Gongzhusouds.clip = clip[6];
		Gongzhusouds.Play();
		souds.Play();
		yield return new WaitForSeconds(1.5f);
		ChangeCloth();
		yield return new WaitForSeconds(0.5f);
		
		if(!isdance){
			LittleFairy.GetComponent<Animation>().wrapMode = WrapMode.PingPong;
			LittleFairy.GetComponent<Animation>().CrossFade("daiji");
			Emptyobj.SetActive(false);
			souds.Stop();
		}
		else{
			LittleFairy.GetComponent<Animation>().wrapMode = WrapMode.PingPong;
			LittleFairy.GetComponent<Animation>().CrossFade("tiaowu1");
			Emptyobj.SetActive(false);
			souds.Stop();
		}
		
	}
	
	
	private void srartrec(){
		// Prefers the main camera's recognizer and falls back to the object named ARCamera.
		SpeechRecognitionManager s = Camera.main.GetComponent<SpeechRecognitionManager>();
		if(s==null){
			s = GameObject.Find("ARCamera").GetComponent<SpeechRecognitionManager>();
		}
		s.StartREC(this);
	}
	
	private void stopRec(){
		InterfaceManager.StopRecognition();
	}
	
	/// <summary>
	/// Patterns are tested in order and the first match wins; an empty message plays clip[0].
	/// </summary>
	public void StartHandel(string message){
		isSuccss = true;
		overTime = 0;
		
		if(message.Equals(string.Empty)){
			Gongzhusouds.clip = clip[0];
			Gongzhusouds.Play();
		}
		else if(Regex.IsMatch(message,@"^.*舞.*$")){
			dance();
		}
		else if(Regex.IsMatch(message,@"^.*[变|换].*$")){
			Gongzhusouds.clip = clip[4];
			Gongzhusouds.Play();
			StartCoroutine(shapeshift());
		}
		else if(Regex.IsMatch(message,@"^.*你[会|能].*$")){
			Gongzhusouds.clip = clip[1];
			Gongzhusouds.Play();
		}
		else if(Regex.IsMatch(message,@"^.*[你|你好].*$")){
			Gongzhusouds.clip = clip[2];
			Gongzhusouds.Play();
		}
		else{
			Gongzhusouds.clip = clip[5];
			Gongzhusouds.Play();
		}
	}
	
	/// <summary>
	/// Resets the matrix before rotating so rotations don't pile up across buttons. x and y are the
	/// button centre, e.g. (130, 900, 115, 115) gives Rect(73, 843, 115, 115) because 115/2 is
	/// integer division.
	/// </summary>
	public Rect BtnPoint(float x,float y,int btnwight, int btnheight, bool isRotation = true){		
		GUI.matrix = m_matrix;
		if(isRotation){
			GUIUtility.RotateAroundPivot(m_angle,new Vector2(x*m_fScaleWidth,y*m_fScaleHeight));
		}
		return new Rect(x-btnwight/2,y-btnheight/2,btnwight,btnheight);
	}
	
	
	private void FreshButtonAngle()
	{
		// Face-up, face-down and unknown orientations keep the previous angle.
		switch(Input.deviceOrientation)
		{
		case DeviceOrientation.Portrait:
			m_angle = 0;
			break;
		case DeviceOrientation.PortraitUpsideDown:
			m_angle = 180;
			break;
		case DeviceOrientation.LandscapeLeft:
			m_angle = 90;
			break;
		case DeviceOrientation.LandscapeRight:
			m_angle = 270;
			break;		
		}
	}
	
	/// <summary>
	/// Cycles through three outfits, 0 → 1 → 2 → 0, and each enables a fixed subset of the nine
	/// objects and hides the rest.
	/// </summary>
	private void ChangeCloth(){
		if(clothIndex == 0){
			ChangeObjs[0].SetActive(false);
			ChangeObjs[1].SetActive(true);
			ChangeObjs[2].SetActive(false);
			ChangeObjs[3].SetActive(true);
			ChangeObjs[4].SetActive(false);
			ChangeObjs[5].SetActive(false);
			ChangeObjs[6].SetActive(false);
			ChangeObjs[7].SetActive(false);
			ChangeObjs[8].SetActive(true);
			clothIndex = 1;
		}
		else if(clothIndex == 1){
			ChangeObjs[0].SetActive(true);
			ChangeObjs[1].SetActive(false);
			ChangeObjs[2].SetActive(false);
			ChangeObjs[3].SetActive(false);
			ChangeObjs[4].SetActive(true);
			ChangeObjs[5].SetActive(false);
			ChangeObjs[6].SetActive(false);
			ChangeObjs[7].SetActive(false);
			ChangeObjs[8].SetActive(true);
			clothIndex = 2;
		}else{
			ChangeObjs[0].SetActive(false);
			ChangeObjs[1].SetActive(false);
			ChangeObjs[2].SetActive(true);
			ChangeObjs[3].SetActive(true);
			ChangeObjs[4].SetActive(false);
			ChangeObjs[5].SetActive(false);
			ChangeObjs[6].SetActive(false);
			ChangeObjs[7].SetActive(true);
			ChangeObjs[8].SetActive(false);
			clothIndex = 0;
		}
	}
}
