/*
 * Full-screen gallery of ten textures, shown once StartShowImage is called and closed by its back
 * button, which restores the main UI. A horizontal swipe calls changeHelp, which records the old
 * page in lastNum, moves nowNum and starts a slide. Update then grows UIMoveRange each frame, and
 * HelpUIMove repositions two 640-wide rects so the new page slides in while the old one slides
 * out.
 */
using UnityEngine;

public class ShowImage : MonoBehaviour {
	private float m_fScaleWidth;
	private float m_fScaleHeight;
	private float m_fScreenWidth = 640.0f;
	private float m_fScreenHeight = 1136.0f;
	public int UIMovespeed = 10;
	
	private bool isShow = false;
	private UnityEngine.Texture2D[] allImages;
	private int index;
	
	private Rect helpImagerect;
	private Rect helpImagerect_help;
	private int nowNum = 0;
	private int lastNum = 0;
	private int UIMoveRange;
	
	private bool isHelpChange = false;
	
	private GUISkin m_UIskin;
	// Use this for initialization
	void Start () {
		Screen.orientation = ScreenOrientation.AutoRotation;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
		
		m_fScaleWidth = Screen.width / m_fScreenWidth;
		m_fScaleHeight = Screen.height / m_fScreenHeight;
		
		
		helpImagerect = new Rect(0, 0, 640, 1136);
		helpImagerect_help = new Rect(640, 0, 640, 1136);
		
		m_UIskin = Resources.Load("UIImage/TooleGUISkin") as GUISkin;
		
		// Textures are named 0 to 9, which matches the 0–9 bounds that changeHelp enforces.
		allImages = new UnityEngine.Texture2D[10];
		for(int i=0;i<10;i++){
			allImages[i] = Resources.Load("UIImage/ShowImage/"+i) as UnityEngine.Texture2D;
			
		}
	}
	
	// Update is called once per frame
	void Update () {
		//实现画面切换动画
		if(isHelpChange){
			// With the default speed of 10, each frame adds 80, so the slide ends after 8 frames;
			// the stop test needs UIMoveRange to land exactly on 640.
			UIMoveRange += 8*UIMovespeed;
			HelpUIMove();
			if(UIMoveRange == 640){
				isHelpChange = false;
				UIMoveRange = 0;
			}
		}
		
	}
	
	void OnGUI(){
		if(isShow){
			//展示图片窗口
			GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(m_fScaleWidth, m_fScaleHeight, 1));
			ShowImageUI();
			
			if(Input.touchCount > 0)
			{
				// The isHelpChange guard allows one page change per slide, even though OnGUI runs
				// several times per frame.
				if(Input.GetTouch(0).phase == TouchPhase.Moved && !isHelpChange)
				{
					Vector2 p = Input.GetTouch(0).deltaPosition;
					// A swipe counts only if horizontal movement outweighs vertical movement and
					// exceeds 30 pixels in one frame; a rightward move goes back a page.
					if(p.x > 0 && Mathf.Abs(p.y) < Mathf.Abs(p.x) && Mathf.Abs(p.x) > 30){
						changeHelp(-1);
					}else if(p.x < 0 && Mathf.Abs(p.y) < Mathf.Abs(p.x) && Mathf.Abs(p.x) > 30){
						changeHelp(1);
					}
					
				}
			}
		}
	}
	
	public void StartShowImage(){
		isShow = true;
		MainControlManager.HideUI();
	}
	
	
	//关闭展示图片界面
	private void CloseImage(){
		// Resetting both indices makes the next opening start at the first image.
		nowNum = 0;
		lastNum = 0;
		isShow = false;
		MainControlManager.ShowUI();
	}
	
	/**
	 * image ui
	 */
	private void ShowImageUI(){
		GUI.skin = m_UIskin;
		GUI.DrawTexture(helpImagerect, allImages[nowNum]);
		GUI.DrawTexture(helpImagerect_help, allImages[lastNum]);
		
		if(GUI.Button(new Rect(0, 0, 160, 135), string.Empty, "HelpBackBtn")){
			CloseImage();
		}
	}
	
	/**
	 * 切换images
	 */
	private void changeHelp(int num){
		if(nowNum+num <= 9 && nowNum+num >= 0){
			lastNum = nowNum;
			nowNum += num;
			isHelpChange = true;
		}
	}
	private void HelpUIMove(){
		// Going back, the new page moves from x=-640 to 0 and the old page from 0 to 640; going
		// forward, both move the opposite way over the same 640 units.
		if(lastNum>nowNum){
			helpImagerect = new Rect(-640+UIMoveRange, 0, 640, 1136);
			helpImagerect_help = new Rect(0+UIMoveRange, 0, 640, 1136);
		}else{
			helpImagerect = new Rect(640-UIMoveRange, 0, 640, 1136);
			helpImagerect_help = new Rect(0-UIMoveRange, 0, 640, 1136);
		}
	}
}
