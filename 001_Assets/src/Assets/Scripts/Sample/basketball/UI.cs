/*
 * Runs the HUD of a timed score game on a 640x1136 portrait reference layout. Check objects call
 * AddScore and Update counts currentTime down through CutTime. Both turn numbers into per-digit
 * textures through SetScore and SelectTextut, which OnGUI draws each frame, turned 90 degrees by
 * BtnPoint. When time runs out, OnGUI freezes Time.timeScale and shows tryAgain with a retry
 * button that resets score, clock and the flow object; a second button restores the time scale and
 * loads ARScene.
 */
using UnityEngine;

public class UI : MonoBehaviour 
{
    /// <summary>
    /// Static, so every UI instance shares one score; each Start resets it to 0.
    /// </summary>
    private static int score;

    private float m_fScreenWidth;
    private float m_fScreenHeight;

    private float m_fScaleWidth;
    private float m_fScaleHeight;

    private Texture score01_texture;

    private Texture score02_texture;
    private Texture score03_texture;
    private Texture score04_texture;
    private Texture score05_texture;

    private Texture clock01_texture;

    private Texture clock02_texture;
    private Texture clock03_texture;
    private Texture clock04_texture;
    private Texture clock05_texture;
    //重新开始
    public GUITexture tryAgain;

    private Rect score01_rect;

    private Rect score02_rect;
    private Rect score03_rect;
    private Rect score04_rect;
    private Rect score05_rect;

    private Rect over01_rect;

    private Rect over02_rect;
    private Rect over03_rect;
    private Rect over04_rect;
    private Rect over05_rect;

    private Rect clock01_rect;

    private Rect clock02_rect;
    private Rect clock03_rect;

    public float maxTime;
    private float currentTime;

    protected GUISkin m_UIskin;

    private Rect button_rect;
    private float m_angle;
    private Matrix4x4 m_matrix;
    private bool isOver;

    private Rect return_rect;

    public Transform flow;
    public Transform initPos;
	void Start()
	{
		score=0;
        currentTime=maxTime;

        m_fScreenWidth =640;
        m_fScreenHeight =1136;

        isOver=false;

        m_fScaleWidth =Screen.width /m_fScreenWidth;
        m_fScaleHeight =Screen.height /m_fScreenHeight;

        this.m_UIskin = Resources.Load("UIImage/basketball(ui)/GameButton") as GUISkin;

        score01_rect=new Rect(450,40,76,28);

        score02_rect=new Rect(522, 90,27,33);
        score03_rect=new Rect(522, 120,27,33);
        score04_rect=new Rect(522, 150,27,33);
        score05_rect=new Rect(522, 180,27,33);

        over01_rect=new Rect(200, 440,150,65);

        over02_rect=new Rect(322, 540,65,75);
        over03_rect=new Rect(322, 600,65,75);
        over04_rect=new Rect(322, 660,65,75);
        over05_rect=new Rect(322, 730,65,75);

        clock01_rect=new Rect(400, 30,50,50);

        clock02_rect=new Rect(435, 90,27,33);
        clock03_rect=new Rect(435, 120,27,33);

        return_rect=new Rect(-100, 955,150,150);


        // tryAgain covers the whole screen: GetRect(0, 0, 640, 1136) scales back to (0, 0,
        // Screen.width, Screen.height).
        tryAgain.pixelInset=GetRect(0,0,m_fScreenWidth,m_fScreenHeight);

       tryAgain.enabled=false;

        m_angle=0;
        m_matrix=Matrix4x4.TRS(new Vector3(0,0,0),Quaternion.identity,new Vector3(m_fScaleWidth,m_fScaleHeight,1));

        button_rect=new Rect();


        score01_texture = Resources.Load<Texture2D>("UIImage/basketball(ui)/basketball(ui)_25");

        clock01_texture = Resources.Load<Texture2D>("UIImage/basketball(ui)/clock");

        // Clock textures are not set here; the first Update fills them.
        SetScore(score,ref score02_texture,ref score03_texture,ref score04_texture,ref score05_texture);

	}
    void Update()
    {
        CutTime();
    }
    public Rect GetRect(float left, float top, float width, float hight)
    {
        return new Rect(left * m_fScaleWidth, top * m_fScaleHeight, width * m_fScaleWidth, hight * m_fScaleHeight);
    }
    //时间计算
	public void CutTime()
	{
        currentTime=currentTime-Time.deltaTime;

	    // Digits keep updating down to -1 so the display reaches 0: CeilToInt turns 12.3 into 13
	    // and -0.5 into 0.
	    if(currentTime>-1)
        SetScore(Mathf.CeilToInt(currentTime),ref clock02_texture,ref clock03_texture,ref clock04_texture,ref clock05_texture);

        // Once timeScale is 0, deltaTime is 0, so the countdown holds while isOver is set.
        if(currentTime<=0)
        {
            isOver=true;
        }
    }
    //分数计算
    public void AddScore(int advance)
    {
        score=(advance+score);
        SetScore(score,ref score02_texture,ref score03_texture,ref score04_texture,ref score05_texture);
    }
    //显示分数
    private void SetScore(int score,ref Texture gui1,ref Texture gui2,ref Texture gui3,ref Texture gui4)
    {
        // Slots are filled by decimal length: 57 has length 2, so gui1 gets the texture for 5,
        // gui2 the one for 7, and the rest are cleared; a value of five or more characters matches
        // no case and leaves all four unchanged.
        switch(score.ToString().Length)
        {
            case 1:
                gui1=SelectTextut(score);
                gui2=null;
                gui3=null;
                gui4=null;
                break;
            case 2:
                gui1=SelectTextut(score/10);
                gui2=SelectTextut(score%10);
                gui3=null;
                gui4=null;
                break;
            case 3:
                gui1=SelectTextut(score/100);
                gui2=SelectTextut(score/10%10);
                gui3=SelectTextut(score%10);
                gui4=null;
                break;
            case 4:
                gui1=SelectTextut(score/1000);
                gui2=SelectTextut(score/100%10);
                gui3=SelectTextut(score/10%10);
                gui4=SelectTextut(score%10);
                break;
        }
    }

    private void OnGUI()
    {
        GUI.skin = m_UIskin;

        GUI.matrix = m_matrix;
        
        // Only the first two digit slots of score and clock are drawn, so a three-digit value
        // shows its leading two digits.
        GUI.DrawTexture(BtnPoint(score01_rect, true), score01_texture);

        GUI.DrawTexture(BtnPoint(score02_rect, true), score02_texture);
        GUI.DrawTexture(BtnPoint(score03_rect,true), score03_texture);
        GUI.DrawTexture(BtnPoint(clock01_rect,true), clock01_texture);
        GUI.DrawTexture(BtnPoint(clock02_rect,true), clock02_texture);
        GUI.DrawTexture(BtnPoint(clock03_rect,true), clock03_texture);

        // timeScale is set to 0 every frame while over, pausing physics and the countdown until
        // retry.
        if(isOver)
        {
            tryAgain.enabled=true;
            Time.timeScale=0;
             if(GUI.Button(BtnPoint(new Rect(-50,500,150,150),true),string.Empty,"game"))
            {
                tryAgain.enabled=false; 
			    score=0;
			    currentTime=maxTime;

			    isOver=false;
			    Time.timeScale=1;

                // The flow object is moved back and stopped so the new round starts from initPos.
                flow.position = initPos.position;
                flow.GetComponent<Rigidbody>().velocity = Vector3.zero;

			    SetScore(score,ref score02_texture,ref score03_texture,ref score04_texture,ref score05_texture);


            }
        }
        if(GUI.Button(BtnPoint(return_rect,true),string.Empty,"normal"))
        {
			// timeScale is global and outlives the level load, so it is restored first.
			Time.timeScale=1;
            Application.LoadLevel("ARScene");
        }
    }
    //OnGUI按钮重新定位
    public Rect BtnPoint(Rect rect, bool isRotation = true)
    {
        // x becomes rect.xMax, shifting the drawn rect right by its own width, and the pivot is
        // that shifted rect's centre: score01_rect (450, 40, 76, 28) is drawn at x 526 and turns
        // about (564, 54) reference units, scaled to pixels.
        float pivot_x = (rect.xMax + rect.width / 2f) * m_fScaleWidth;
        float pivot_y = (rect.yMin + rect.height / 2f) * m_fScaleHeight;
        GUI.matrix = m_matrix;
        // Unlike Button, the angle is fixed at 90 degrees whatever the device orientation.
        if (isRotation)
        GUIUtility.RotateAroundPivot(90, new Vector2(pivot_x, pivot_y));     //旋转UI的角度

        button_rect.x = rect.xMax;
        button_rect.y = rect.yMin;
        button_rect.width = rect.width;
        button_rect.height = rect.height;

        return button_rect;
    }
    //获取对应分数的图片
    private static Texture2D SelectTextut(int index)
    {
        // Textures are found by name suffix, so SetScore passes only single digits 0–9; CutTime
        // reloads them through Resources every frame.
        string subPath = "UIImage/basketball(ui)/basketball(ui)" + "_" + index;
        return Resources.Load<Texture2D>(subPath);
    }
}
