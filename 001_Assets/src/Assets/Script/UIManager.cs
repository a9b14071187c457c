/*
 * Runs the HUD and mode button for a basketball mini-game, using ten GUITexture objects under
 * CountUI whose images are numbered textures loaded from Resources by index. Score, life and the
 * textures are static, so Goal, Toulan, Check, ResetGame and ResetNormal can be called from
 * anywhere, but only after Awake has looked the objects up. OnGUI draws a single button at one
 * spot that switches between game mode and normal mode. Each switch resets the HUD, hides or shows
 * ARCamera's GUIManarge and calls lanqiu.ResetLanqiu. Enabling or disabling the component shows or
 * hides all ten textures.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {
	private float m_fScreenWidth ;
	private float m_fScreenHeight;
	
	private float m_fScaleWidth;
	private float m_fScaleHeight;

	public static GUITexture ball_texture;
	public static GUITexture multiplication_texture;
	public static GUITexture life01_texture;
	public static GUITexture life02_texture;
	public static GUITexture score01_texture;
	public static GUITexture score02_texture;
	public static GUITexture score03_texture;
	public static GUITexture over01_texture;
	public static GUITexture over02_texture;
	public static GUITexture over03_texture;

    private GUISkin m_UIskin;

	/// <summary>
	/// Static game state shared by the static HUD methods; it is reset to life 10 and score 0 by
	/// ResetGame and ResetNormal.
	/// </summary>
	private static float height;
	private static float width;
	private static int score;
	private static int life;

	private Rect button_rect;
	private static bool isGame;

	public static ParticleSystem over_particle;

	public Lanqiu lanqiu;

	private float m_angle;
	private Matrix4x4 m_matrix;

    public delegate void AudioDelegate();
	
	void  Awake (){
		m_fScreenWidth = 640;
		m_fScreenHeight = 1136;
		
		m_fScaleWidth = Screen.width / m_fScreenWidth;
		m_fScaleHeight = Screen.height /m_fScreenHeight;
		
        // The as-cast gives null when the asset is missing or isn't a GUISkin.
        m_UIskin = Resources.Load("UIImage/basketball(ui)/GameButton") as GUISkin;

		// GameObject.Find only returns active objects, so every CountUI child must be active when
		// Awake runs.
		ball_texture = GameObject.Find("CountUI/ball").GetComponent<GUITexture>();
		multiplication_texture = GameObject.Find ("CountUI/multiplication").GetComponent<GUITexture>();
		life01_texture = GameObject.Find("CountUI/life01").GetComponent<GUITexture>();
		life02_texture = GameObject.Find("CountUI/life02").GetComponent<GUITexture>();
		score01_texture = GameObject.Find("CountUI/score01").GetComponent<GUITexture>();
		score02_texture = GameObject.Find("CountUI/score02").GetComponent<GUITexture>();
		score03_texture = GameObject.Find("CountUI/score03").GetComponent<GUITexture>();
		over01_texture = GameObject.Find("CountUI/over01").GetComponent<GUITexture>();
		over02_texture = GameObject.Find("CountUI/over02").GetComponent<GUITexture>();
		over03_texture = GameObject.Find("CountUI/over03").GetComponent<GUITexture>();

		// GetRect converts reference units to pixels. On 1080x1920, GetRect(40,136,100,96) is
		// about (67.5, 229.9, 168.8, 162.3).
		ball_texture.pixelInset = GetRect(40,136,100,96);
		multiplication_texture.pixelInset = GetRect(135,136,61,54);
		life01_texture.pixelInset = GetRect(201,136,55,65);
		life02_texture.pixelInset = GetRect(251,136,55,65);
		score01_texture.pixelInset = GetRect(240,950,114,43);
		score02_texture.pixelInset = GetRect(360,950,40,50);
		score03_texture.pixelInset = GetRect(380,950,40,50);
		over01_texture.pixelInset = GetRect(190,500,150,65);
		over02_texture.pixelInset = GetRect(340,500,65,75);
		over03_texture.pixelInset = GetRect(405,500,65,75);

		m_angle = 0;
		m_matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (m_fScaleWidth, m_fScaleHeight, 1));
		button_rect = new Rect ();

		isGame = false;
	}

    /// <summary>
    /// On first activation this runs after Awake, so the static texture fields are already set.
    /// </summary>
    void OnEnable()
    {
        SetTextureAct(true);
    }

	public Rect GetRect(float left,float top,float width,float hight){
		return new Rect(left * m_fScaleWidth,top*m_fScaleHeight,width * m_fScaleWidth,hight * m_fScaleHeight);
	}

	/// <summary>
	/// Below 10, score02 shows the single digit, e.g. score 3 loads image index 3, and score03 is
	/// cleared.
	/// </summary>
	public static void Goal(int s){
		score += s;

        if (score < 10)
		{
			score02_texture.texture = SelectTextut (score);
			score03_texture.texture = null;
		} else {
			score02_texture.texture = SelectTextut (1);
			score03_texture.texture = SelectTextut (0);
		}
	}

	/// <summary>
	/// From life 10 down, life01 shows life % 10 (e.g. 9). Life isn't clamped, and C# gives -1 % 10
	/// = -1, so the path would then end in "_-1".
	/// </summary>
	public static void Toulan(){
		life--;

		if (life <= 10) {
			life01_texture.texture = SelectTextut (life % 10);
			life02_texture.texture = null;
		} 
		else {
			life01_texture.texture = SelectTextut (life - (life % 10 * 10));
			life02_texture.texture = SelectTextut (life % 10);
		}
	}

	/// <summary>
	/// Acts only when life has run out during a game. It shows the final score in the over
	/// textures, e.g. 23 gives 2 and 3 from score / 10 and score % 10, then calls Play, which must
	/// not be null.
	/// </summary>
	public static void Check(AudioDelegate Play){
		if (life <= 0 && isGame) {
			if (score < 10){
				over01_texture.texture = SelectTextut (25);
				over02_texture.texture = SelectTextut (score);
				over03_texture.texture = null;
			} else{
				over01_texture.texture = SelectTextut (25);
				over02_texture.texture = SelectTextut (score / 10);
				over03_texture.texture = SelectTextut (score % 10);
			}

			isGame = true;

            //play the music
            Play();
		}
	}

    /// <summary>
    /// Life 10 shows as digits 1 and 0 through life / 10 and life % 10.
    /// </summary>
    public static void ResetGame()
    {
        life = 10;
        score = 0;
        life01_texture.texture = SelectTextut(life / 10);
        life02_texture.texture = SelectTextut(life % 10);
        score01_texture.texture = SelectTextut(25);
        score02_texture.texture = SelectTextut(0);
        score03_texture.texture = null;
        over01_texture.texture = null;
        over02_texture.texture = null;
        isGame = false;

        ball_texture.texture = SelectTextut(24);
        multiplication_texture.texture = SelectTextut(11);
    }

    /// <summary>
    /// Clears all ten textures, so nothing shows in normal mode even though the components stay
    /// enabled.
    /// </summary>
    public static void ResetNormal()
    {
        life = 10;
        score = 0;
    
        ball_texture.texture = null;
        multiplication_texture.texture = null;
        life01_texture.texture = null;
        life02_texture.texture = null;
        score01_texture.texture = null;
        score02_texture.texture =null;
        score03_texture.texture = null;
        over01_texture.texture = null;
        over02_texture.texture = null;
        over03_texture.texture = null;
    }

    void OnGUI()
    {
        FreshButtonAngle();
		GUI.skin = m_UIskin;

        GUI.matrix = m_matrix;
		// Both branches set timeScale back to 1 before resetting the ball, and set isGame
		// themselves after the reset call.
		if (isGame) { 
			if (GUI.Button (BtnPoint (450, 825, 150, 150, true), string.Empty, "normal")) {
                ResetNormal();
				GameObject.Find ("ARCamera").GetComponent<GUIManarge>().SetIsHide(false);
			    Time.timeScale = 1.0f;
			    lanqiu.ResetLanqiu (true, false);
				isGame = false;
			}
		} else {
			// The button for entering the game is only offered when the front camera is off, while
			// the return button is always offered.
			if (!ARGUIManarge.isCmaera_Front())
			{
				if (GUI.Button (BtnPoint (450, 825, 150, 150,true), string.Empty, "game")) {
					GameObject.Find ("ARCamera").GetComponent<GUIManarge>().SetIsHide(true);
					ResetGame ();
                    Time.timeScale = 1.0f;

					lanqiu.ResetLanqiu (true, true);
					isGame = true;
				}
			}

		}
    }

	/// <summary>
	/// Unlike the character script's BtnPoint, x and y here are the top-left corner, and the pivot
	/// is the scaled centre. For (450, 825, 150, 150) the pivot is (525, 900) times the scale
	/// factors.
	/// </summary>
	public Rect BtnPoint(float x,float y,int btnwight, int btnheight, bool isRotation = true){
		float pivot_x = (x + btnwight/2) * m_fScaleWidth;
		float pivot_y = (y + btnheight/2) * m_fScaleHeight;
		GUI.matrix = m_matrix;
        if (isRotation)
        {
            GUIUtility.RotateAroundPivot(m_angle, new Vector2(pivot_x, pivot_y));
        }
		
		// One Rect field is reused and, being a struct, returned by value.
		button_rect.x = x;
		button_rect.y = y;
		button_rect.width = btnwight;
		button_rect.height = btnheight;
		
		return button_rect;		
	}
	
	
	private void FreshButtonAngle()
	{
		// Orientations not listed, such as face up, keep the previous angle.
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
	/// E.g. index 7 loads "UIImage/basketball(ui)/basketball(ui)_7", and Resources.Load gives null
	/// if nothing is at that path.
	/// </summary>
	private static Texture2D SelectTextut(int index){
		string path = "UIImage/basketball(ui)/basketball(ui)_"+ index;
		return Resources.Load<Texture2D>(path);
	}

    void OnDisable()
    { 
        SetTextureAct(false);
    }

    /// <summary>
    /// Only the component's enabled flag changes, and the assigned textures are kept.
    /// </summary>
    void SetTextureAct(bool act)
    {
        ball_texture.enabled = act;
        multiplication_texture.enabled = act;
        life01_texture.enabled = act;
        life02_texture.enabled = act;
        score01_texture.enabled = act;
        score02_texture.enabled = act;
        score03_texture.enabled = act;
        over01_texture.enabled = act;
        over02_texture.enabled = act;
        over03_texture.enabled = act;
    }
}
