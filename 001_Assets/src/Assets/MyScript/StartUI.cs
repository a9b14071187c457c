/*
 * Runs the start screen. It initializes the platform bridge, database, language and SDK hooks,
 * lays out 2D elements in a 640×1136 design space, and switches between a main menu and a
 * five-page help view. Main-menu actions come from raycasting clicks against named 3D balloon
 * objects, which start AR, open activation, video, the language picker, help or the model preview.
 * Update rotates localized tips, handles the double-press exit and advances the help slide. OnGUI
 * draws whichever view m_UItype selects and turns horizontal swipes into page changes.
 */
using UnityEngine;
using System;

public class StartUI : MonoBehaviour {
	public Transform background;
	public Transform sunshine;
	
	//社区二维码
	private Texture2D community;
	
	private Texture2D help;
	private Texture2D inactivel;
	private Texture2D CN;
	private Texture2D EN;
	private Texture2D KOR;
	private Texture2D JP;
	private Texture2D FRA;
	private Texture2D font;
	
	private Rect background_rect;
	private Rect community_rect;
	private Rect help_rect;
	private Rect inactivel_rect;
	private Rect CN_rect;
	private Rect font_rect;
	
	//屏幕实际显示界面和绘制尺寸比例
	private float m_fScaleWidth;
	private float m_fScaleHeight;
	private float m_fScreenWidth = 640.0f;
	private float m_fScreenHeight = 1136.0f;
	
	private Texture2D backgroundImage;
	private Texture2D[] helpImage;
	private Texture2D[] PointBottomImage;
	
	private Rect backgroundrect;
	private Rect helpImagerect;
	private Rect helpImagerect_help;
	private Rect Pointrect;
	
	private int nowNum = 0;
	private int lastNum = 0;
	private int UIMoveRange;
	public int UIMovespeed = 10;
	
	private bool isHelpChange = false;
	
	private string[] HelpTexts;
	
	private Rect HelpTextsrect;
	
	private Rect JihuoTextsrect;
	
	//激活界面上面的文字
	private string jihuoText1;
	private string jihuoText2;
	
	private Rect HelpLetfRect;
	private Rect HelpRightRect;
	private Rect HelpBackRect;
	
	/// <summary>
	/// The first five names are chosen-state styles and the last five are plain styles; the picker
	/// draws only the last five.
	/// </summary>
	private string[] LanguageBtnName = new string[]{"chineseChoseBtn","englishChoseBtn","koreanChoseBtn","japaneseChoseBtn","frenchChoseBtn",
		"chineseBtn","englishBtn","koreanBtn","japaneseBtn","frenchBtn"};
	
	/// <summary>
	/// Maps picker position 0–4 to the integer value of a Language_Type; the same number picks the
	/// ballon_red sprite, so position 2 sets language 4 and loads ballon_red4.
	/// </summary>
	private int[] LanguageNum = new int[]{1,2,4,7,10};
	
	public SpriteRenderer activity_btn;		//充值按钮
	public SpriteRenderer community_btn;	//社区按钮
	public SpriteRenderer language_btn;		//语言按钮
	public SpriteRenderer help_btn;			//帮助按钮
	
	private GUISkin m_UIskin;

	enum UItype{
		MainUI, HelpUI
	};
	private UItype m_UItype;
	//判断是否打开语言选项
	private bool OpenLanguageChoose = false;
	//语言选择
	private Texture2D[] LanguageImage;
	private Rect[] LanguageImagerect;
	private int LanguageIndex;
	
	/// <summary>
	/// Holds the 23 localized tips, keys wenxintishi1 to wenxintishi23, filled by ChangeHelpText.
	/// </summary>
	private string[] p_texts = new string[23];
	
	//是否点击开始
	private bool isStart = false;
	private bool CanExit = false;
	/// <summary>
	/// Time of the last frame Escape was down, used to detect a double press.
	/// </summary>
	private float doubleClickStart = 0;
	
	private LanguageManager.Language_Type lasttype;//上一次的语言状态
	
	/// <summary>
	/// Cooldown in seconds between raycast clicks; it is counted down on repaint events in MainUI.
	/// </summary>
	private float startTime = 0;//检测点击时间
	
	private bool lastisActive;
	
	private float changetime;
	private string tipsText;
	
	//是否激活
	private bool isActive = false;
	// Use this for initialization
	void Start () {
		IOSManager.m_InterfaceManager = new InterfaceManager();
		
		//初始化数据库
		DBInitialize.InitDB();
		
		//初始化语言
		gameObject.AddComponent<UnityLanguageManager>();
		
		OpenLanguageChoose = false;
				
		InterfaceManager.InitYouMeng();
		InterfaceManager.InitWeiXB();
		
		Screen.orientation = ScreenOrientation.AutoRotation;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = false;
		
		m_fScaleWidth = Screen.width / m_fScreenWidth;
		m_fScaleHeight = Screen.height / m_fScreenHeight;
		
		inactivel = Resources.Load<Texture2D>("UIResources/StartUI/INACTIVE");
		community = Resources.Load<Texture2D>("UIResources/StartUI/COMMUNITY");
		help = Resources.Load<Texture2D>("UIResources/StartUI/help");
		CN = Resources.Load<Texture2D>("UIResources/StartUI/CN");
		EN = Resources.Load<Texture2D>("UIResources/StartUI/EN");
		KOR = Resources.Load<Texture2D>("UIResources/StartUI/KOR");
		JP = Resources.Load<Texture2D>("UIResources/StartUI/JP");
		FRA = Resources.Load<Texture2D>("UIResources/StartUI/FRA");
		font = Resources.Load<Texture2D>("UIResources/StartUI/font");
		
		m_UIskin = Resources.Load<GUISkin>("UIImage/TooleGUISkin");
		
		//设置界面元素大小
		background_rect = new Rect(0, 0, 640, 1136);
		inactivel_rect = new Rect(34, 1101, 105, 22);
		community_rect = new Rect(181, 1101, 139, 22);
		help_rect = new Rect(527, 1101, 54, 22);
		CN_rect = new Rect(373, 1101, 50, 20);
		font_rect = new Rect(0, 1082, 640, 54);
		
		//初始化语言
		LanguageManager.InitLanguage();
		
		// The sprite name ends in the numeric language value, so language 2 loads ballon_red2.
		language_btn.sprite = Resources.Load<Sprite>("UIResources/StartUI/ballon_red"+(int)LanguageManager.m_Nowlanguage);
		// isActive is still false here, so the inactive sprite is set; OnGUI swaps it once the
		// activation check below reports true, because lastisActive then differs.
		if(isActive){
			activity_btn.sprite = Resources.Load<Sprite>("UIResources/StartUI/ballon_purple2");
		}else{
			activity_btn.sprite = Resources.Load<Sprite>("UIResources/StartUI/ballon_purple1");
		}
		
		//initHelpUI
		helpImage = new Texture2D[5];
		PointBottomImage = new Texture2D[5];
		backgroundImage = Resources.Load("UIResources/HelpUI/backgroudUI") as Texture2D;
		helpImage[0] = Resources.Load("UIResources/HelpUI/step1") as Texture2D;
		helpImage[1] = Resources.Load("UIResources/HelpUI/step2") as Texture2D;
		helpImage[2] = Resources.Load("UIResources/HelpUI/step3") as Texture2D;
		helpImage[3] = Resources.Load("UIResources/HelpUI/step4") as Texture2D;
		helpImage[4] = Resources.Load("UIResources/HelpUI/step5") as Texture2D;
		
		PointBottomImage[0] = Resources.Load("UIResources/HelpUI/1") as Texture2D;
		PointBottomImage[1] = Resources.Load("UIResources/HelpUI/2") as Texture2D;
		PointBottomImage[2] = Resources.Load("UIResources/HelpUI/3") as Texture2D;
		PointBottomImage[3] = Resources.Load("UIResources/HelpUI/4") as Texture2D;
		PointBottomImage[4] = Resources.Load("UIResources/HelpUI/5") as Texture2D;
		
		backgroundrect = new Rect(0, 0, 640, 1136);
		// Help pages are 497 wide at x=70; the second rect waits off-screen at 710 (70 + 640),
		// ready to slide in.
		helpImagerect = new Rect(70, 174, 497, 497);
		helpImagerect_help = new Rect(710, 174, 497, 497);
		
		Pointrect = new Rect(160, 987, 316, 35);
		
		HelpTextsrect = new Rect(100, 700, 440, 200);
		JihuoTextsrect = new Rect(140, 1045, 200, 131);
		
		HelpLetfRect = new Rect(37, 922, 107, 102);
		HelpRightRect = new Rect(507, 922, 104, 105);
		HelpBackRect = new Rect(506, 43, 88, 92);
		
		LanguageImage = new Texture2D[2];
		LanguageImage[0] = Resources.Load("UIImage/LanguageUI/chinese(s)") as Texture2D;
		LanguageImage[1] = Resources.Load("UIImage/LanguageUI/chinese(b)") as Texture2D;
		
		LanguageImagerect = new Rect[5];
		
		LanguageImagerect[0] = new Rect(40, 830, 88, 90);
		LanguageImagerect[1] = new Rect(160, 830, 88, 90);
		LanguageImagerect[2] = new Rect(280, 830, 88, 90);
		LanguageImagerect[3] = new Rect(400, 830, 88, 90);
		LanguageImagerect[4] = new Rect(520, 830, 88, 90);
		
		//激活初始化
		isActive = IOSManager.getActivationDetection();
		
		//适配较大屏幕尺寸所做的背景图片比例自适应
		float scaleX = 1.775f / (Screen.height / (float)Screen.width);
		background.localScale = new Vector3(background.localScale.x*scaleX, background.localScale.y, background.localScale.z);
		sunshine.localScale = new Vector3(sunshine.localScale.x*scaleX, sunshine.localScale.y, sunshine.localScale.z);
		
		//UI按钮根据借口比例变化
		UIButtonScale(activity_btn,scaleX);
		UIButtonScale(community_btn, scaleX);
		UIButtonScale(language_btn, scaleX);
		UIButtonScale(help_btn, scaleX);
	}
	
	//Ui按钮X轴根据左部大小比例缩放适应屏幕尺寸
	public void UIButtonScale(SpriteRenderer button,float scale){
		// Only x is scaled, so buttons move toward the parent's origin horizontally and keep their
		// height.
		float x = button.transform.localPosition.x;
		float y = button.transform.localPosition.y;
		float z = button.transform.localPosition.z;
		x = x * scale;
		button.transform.localPosition = new Vector3(x, y, z);
	}
	
	/**
	 * 根据屏幕尺寸绘制button的矩形
	 */
	public Rect GetRect(float left, float down, float width, float hight){
		// Multiplies every value by the design-to-screen scale; for example, left 320 on a
		// 1080-wide screen becomes 540.
		return new Rect(left*m_fScaleWidth, down*m_fScaleHeight, width*m_fScaleWidth, hight*m_fScaleHeight);
	}
	
	public static Rect BtnPoint(float x, float y, Texture texture){
		int width = texture.width;
		int height = texture.height;
		
		// Centres a texture-sized rect on (x, y): a 100×50 texture at (320, 500) gives (270, 475,
		// 100, 50). For odd sizes, integer division drops the half pixel.
		return new Rect (x-width/2, y-height/2, width, height);
	}
	
	
	// Update is called once per frame
	void Update () {
		ChangeHelpText();
		//安卓返回键监听
		if (Input.GetKey(KeyCode.Escape))
        {
			// A second press counts only 0.1–0.4 s after the previous one. GetKey is true on every
			// frame the key is held, and each held frame resets doubleClickStart within 0.1 s, so
			// holding the key never quits.
			if(Time.time-doubleClickStart<.4f&&Time.time-doubleClickStart>.1f){
            	Application.Quit();
				doubleClickStart = -1;
			}else{
				doubleClickStart = Time.time;
				// CanExit keeps the exit hint from being shown again on every frame until 0.4 s
				// pass without a press.
				if(!CanExit){
					CanExit = true;
				InterfaceManager.ShowBoxLabel(LanguageManager.GetTipsText("exit", LanguageManager.m_Nowlanguage));
				}
			}
     	}
		if(Time.time-doubleClickStart>.4f)
		{
			CanExit = false;
		}
		//开始AR界面动画
		if(isStart){
			UIMoveRange += UIMovespeed;
			UIMove();
		}
		
		//帮助界面切换动画
		if(isHelpChange){
			// Eight frames at the default speed of 10 reach 640 exactly and end the slide; the
			// stop test requires exact equality.
			UIMoveRange += 8*UIMovespeed;
			HelpUIMove();
			if(UIMoveRange == 640){
				isHelpChange = false;
				UIMoveRange = 0;
			}
		}
	}
	
	//Ui绘制刷新函数
	void OnGUI(){
		if(m_UItype==UItype.MainUI){
			// All OnGUI rects are in 640×1136 design units, and this matrix scales them to the
			// screen.
			GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(m_fScaleWidth, m_fScaleHeight, 1));
			//展示主界面UI
			if(lastisActive!=isActive){
				lastisActive = isActive;
				if(isActive){
					activity_btn.sprite = Resources.Load<Sprite>("UIResources/StartUI/ballon_purple2");
				}else{
					activity_btn.sprite = Resources.Load<Sprite>("UIResources/StartUI/ballon_purple1");
				}
			}
			// While inactive, activation is polled on each GUI call, so completing it elsewhere
			// updates the button.
			if(!isActive){
				isActive = IOSManager.getActivationDetection();
			}
			
			MainUI();
		}else{
			GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(m_fScaleWidth, m_fScaleHeight, 1));
			//展示帮助界面UI
			HelpUI();
		}
		
		//获取滑动,和MouseDelta有区别
		if(Input.touchCount > 0)
		{
			// The isHelpChange guard allows one page step per slide, though OnGUI runs for several
			// events per frame.
			if(Input.GetTouch(0).phase == TouchPhase.Moved && !isHelpChange)
			{
				Vector2 p = Input.GetTouch(0).deltaPosition;
				//帮助界面左右滑动功能 反应倍数30
				if(p.x > 0 && Mathf.Abs(p.y) < Mathf.Abs(p.x) && Mathf.Abs(p.x) > 30){
					changeHelp(-1);
				}else if(p.x < 0 && Mathf.Abs(p.y) < Mathf.Abs(p.x) && Mathf.Abs(p.x) > 30){
					changeHelp(1);
				}
			}
		}
	}
	
	private void ChangeHelpText(){
		// Texts reload on the first call, while p_texts[0] is still null, and whenever the
		// language differs from the one last loaded.
		if(p_texts[0]==null||lasttype!=LanguageManager.m_Nowlanguage){
			// i runs from 1 to 23 to match the key suffixes, storing into indices 0 to 22.
			for(int i=1;i<24;i++){
			p_texts[i-1] = LanguageManager.GetTipsText("wenxintishi"+i, LanguageManager.m_Nowlanguage);
			}
			
			jihuoText1 = LanguageManager.GetTipsText("jihuo2", LanguageManager.m_Nowlanguage);
			jihuoText2 = LanguageManager.GetTipsText("jihuo1", LanguageManager.m_Nowlanguage);
			
			if(HelpTexts==null)
				HelpTexts = new string[5];
			
			HelpTexts[0] = LanguageManager.GetTipsText("help1", LanguageManager.m_Nowlanguage);
			HelpTexts[1] = LanguageManager.GetTipsText("help2", LanguageManager.m_Nowlanguage);
			HelpTexts[2] = LanguageManager.GetTipsText("help3", LanguageManager.m_Nowlanguage);
			HelpTexts[3] = LanguageManager.GetTipsText("help4", LanguageManager.m_Nowlanguage);
			HelpTexts[4] = LanguageManager.GetTipsText("help5", LanguageManager.m_Nowlanguage);
			// Remembering the language stops the reload until it changes again; the first tip then
			// shown is index 0 or 1, since the int form of Random.Range excludes its upper bound.
			lasttype = LanguageManager.m_Nowlanguage;
			//第一句提示
			tipsText = p_texts[UnityEngine.Random.Range(0,2)];
		}
		
		// Every 4 seconds a new tip is picked from indices 0 to 21.
		if(changetime>4)
		{
			changetime = 0;
			tipsText = p_texts[UnityEngine.Random.Range(0,22)];
		}
		changetime += Time.deltaTime;
	}
	
	//打开激活界面
	private void OpenActive(){
		IOSManager.ActivationDetection();
	}
	
	/**
	 * 主界面UI
	 */
	private void MainUI(){
		// OnGUI runs for several events per frame; counting down only on Repaint subtracts the
		// frame time once per frame.
		if(Event.current.type == EventType.Repaint) startTime-=Time.deltaTime;
		//点击按钮检测
		if(Input.GetKey(KeyCode.Mouse0) && startTime <=0){
			// Clicks are read from the mouse state and resolved by raycasting into the 3D scene,
			// where each hit is identified by the object's name.
			Ray ray= Camera.main.ScreenPointToRay(Input.mousePosition);
		    RaycastHit hit;   
		    if (Physics.Raycast(ray,out hit))
		    { 
		        if(hit.transform.name.Equals("start"))
		        {
					StartAR();
		        }
				// The activation balloon does nothing once activation has succeeded.
				if(hit.transform.name.Equals("ballon_purple")&&!isActive)
		        {
					OpenActive();
		        }
				if(hit.transform.name.Equals("ballon_cyan"))
		        {
					InterfaceManager.OpenViodeCom();
		        }
				if(hit.transform.name.Equals("ballon_red"))
		        {
					OpenLanguageChooseBtn();
					GC.Collect();
		        }
				if(hit.transform.name.Equals("ballon_green"))
		        {
					ShowHelp();
		        }
				if(hit.transform.name.Equals("preview")){
					Debug.Log("prev");
					this.Preview();
				}
			}
			// The 1-second cooldown starts after any checked click, hit or miss, so a held button
			// acts at most once per second.
			startTime = 1f;
		}
		
		//画2dUI界面
		GUI.skin = m_UIskin;
		
		//画小字
		GUI.DrawTexture(font_rect, font);
		
		//画社区二维码
		GUI.DrawTexture(community_rect, community);
		
		//画帮助图片
		GUI.DrawTexture(help_rect, help);
		
		//画激活界面显示
		GUI.DrawTexture(inactivel_rect, inactivel);
		
		//画输入左下角
		switch(LanguageManager.m_Nowlanguage){
		case LanguageManager.Language_Type.english:
			GUI.DrawTexture(CN_rect, EN);
			break;
		case LanguageManager.Language_Type.chinese:
			GUI.DrawTexture(CN_rect, CN);
			break;
		case LanguageManager.Language_Type.korean:
			GUI.DrawTexture(CN_rect, KOR);
			break;
		case LanguageManager.Language_Type.japanese:
			GUI.DrawTexture(CN_rect, JP);
			break;
		case LanguageManager.Language_Type.preparation1:
			GUI.DrawTexture(CN_rect, FRA);
			break;
		}
		
		// The tips and the language picker appear only before AR has been started.
		if(!isStart){
			//开始界面AR提示文字
			GUIStyle gs = new GUIStyle();
			gs.fontSize = 28;
			gs.wordWrap = true;
			gs.normal.textColor = new Color(1.0f/255, 63/255f, 114/255f, 1);
			GUI.Label(new Rect(120, 720, 440, 100), tipsText, gs);
			
			//计算该用户选择语言状态对应的编号index值
			if(LanguageIndex == 0){
				// Finds the picker position of the current language; while LanguageIndex is 0, the
				// search repeats on each call, which also covers the language stored at position
				// 0.
				int language = (int)LanguageManager.m_Nowlanguage;
				for (int i=0; i<5; i++) {
					if(language==LanguageNum[i]){
						LanguageIndex = i;
					}
				}
			}
			//检测是否按下语言按钮
			if(OpenLanguageChoose){	
				// j always equals i, so position i uses rect i and the plain-style name at i+5.
				int j=0;
				for(int i=0;i<5;i++){
					if (GUI.Button(LanguageImagerect[j], string.Empty, LanguageBtnName[i+5])) {
						ChooseLanguage(i);
						// The sprite number comes from LanguageNum, so picking position 3 loads
						// ballon_red7.
						language_btn.sprite = Resources.Load<Sprite>("UIResources/StartUI/ballon_red"+LanguageNum[LanguageIndex]);
					}
					
					j++;
				}
			}
		}
	}
	
	//打开语言选项按钮
	private void OpenLanguageChooseBtn(){
		// Tapping the red balloon again hides the picker.
		OpenLanguageChoose = !OpenLanguageChoose;
	}
	
	//选择语言选项按钮
	private void ChooseLanguage(int m_language){
		// Stores the position for the sprite lookup, then converts it through LanguageNum to the
		// enum value passed to ChangeLanguage; the next ChangeHelpText call sees the new language
		// and reloads the texts.
		LanguageIndex = m_language;
		//设置语言类型
		LanguageManager.ChangeLanguage((LanguageManager.Language_Type)LanguageNum[m_language]);
		OpenLanguageChoose = false;
	}
	
	private void UIMove(){
		
	}
	
	/**
	 * 开始AR
	 */
	private void StartAR(){
		isStart = true;
		Application.LoadLevel("LoadingScene");
	}
	
	/**
	 * 帮助界面
	 */
	private void ShowHelp(){
		UIMoveRange = 0;
		m_UItype = UItype.HelpUI;
	}
	
	/**
	 * 展示主界面
	 */
	private void ShowMain(){
		UIMoveRange = 0;
		// Resetting both indices makes the help view reopen at its first page.
		nowNum = 0;
		lastNum = 0;
		m_UItype = UItype.MainUI;
	}
	
	/**
	 * 帮助页面
	 **/
	private void HelpUI(){
		GUI.skin = m_UIskin;
		
		GUI.DrawTexture(background_rect, backgroundImage);
		// Both the current and the previous page are drawn; HelpUIMove places them so that one
		// slides out while the other slides in.
		GUI.DrawTexture(helpImagerect, helpImage[nowNum]);
		GUI.DrawTexture(helpImagerect_help, helpImage[lastNum]);
		// The dot-strip image is chosen by nowNum, marking the current page.
		GUI.DrawTexture(Pointrect, PointBottomImage[nowNum]);
		
		GUIStyle gs = new GUIStyle();
		gs.normal.background = null;
		gs.fontSize = 35;
		gs.wordWrap = true;
		gs.normal.textColor = new Color(1f, 1f, 1f);
		GUI.Label(HelpTextsrect, HelpTexts[nowNum], gs);
		
		if(GUI.Button(HelpBackRect, string.Empty, "HelpBackBtn")){
			ShowMain();
		}
	}
	
	/**
	 * 切换帮助界面
	 */
	private void changeHelp(int num){
		// Steps only within pages 0–4; a swipe past either end is ignored and starts no slide.
		if(nowNum+num <= 4 && nowNum+num >= 0){
			lastNum = nowNum;
			nowNum += num;
			isHelpChange = true;
		}
	}
	
	/**
	 * 帮助页面帮助页面动画
	 */
	private void HelpUIMove(){
		// Going back, the new page moves from x=-570 to 70 and the old page from 70 to 710. Going
		// forward, the new page moves from 710 to 70 and the old page from 70 to -570, each
		// covering the full 640 units of UIMoveRange.
		if(lastNum>nowNum){
			helpImagerect.x = -570+UIMoveRange;
			helpImagerect_help.x = 70+UIMoveRange;
		}else{
			helpImagerect.x = 710-UIMoveRange;
			helpImagerect_help.x = 70-UIMoveRange;
		}
		
	}
	private void Preview(){
		// Leaves this screen by loading the scene named Preview.
		Application.LoadLevel("Preview");
	}
}
