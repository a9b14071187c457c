/*
 * Controls a set of instrument models in three modes chosen in Update. In normal mode, a tap
 * raycasts an instrument and plays its animation once with its clip. Ensemble mode, started by the
 * image-found event or a button, loops every animation under a shared clip for 15 s. Game mode
 * plays a random instrument sound and judges which instrument the player taps. OnGUI draws the
 * mode buttons in a 640x1136 design space, scaled to the screen and rotated to the device
 * orientation.
 */
using UnityEngine;
using System;

public class Yueqi : MonoBehaviour,ControlInterface
{
    private float m_fScreenWidth = 640.0f;                                                                         //生成设计的屏幕宽度
    private float m_fScreenHeight =1136.0f;                                                                        //生成设计的屏幕高度
    private float m_fScaleWidth;                                                                                   //生成缩小的比例(缩小了几倍),为实际的屏幕大小 /  设定的屏幕大小;
    private float m_fScaleHeight;                                                                                  //生成缩小的比例(缩小了几倍),=> 为实际的屏幕大小 /  设定的屏幕大小;

    private Ray ray;
    private RaycastHit hit;
    public LayerMask layer;
    public ParticleSystem yinyue;
    private GameObject [] instruArr;
    private AudioSource yueqi_audio;
    public AudioClip prompt_clip;
    public AudioClip piano_clip;
    public AudioClip flute_clip;
    public AudioClip whistle_clip;
    public AudioClip violin_clip;
    public AudioClip drum_clip;
    public AudioClip trumpet_clip;
    public AudioClip tambourine_clip; 
    public AudioClip win_clip;
    public AudioClip failure_clip;
    public AudioClip ensemble_clip;
    private bool isPlay;
    private string instruments;
    private float intervalTime;
    private float touchTime;
	private Rect gameStart;
    private bool isGame;
    private GameObject game_button;
    private GameObject normal_button;
    private GameObject ensemble_button;
    private bool isEnsemble;
    private float ensembleTime;

    private GUISkin m_UIskin;
    private Rect game_rect;

    private float height;
    private float width;

    private float m_angle;
    private Matrix4x4 m_matrix;

    // Use this for initialization
        void Start()
    {

        height = Screen.height;
        width = Screen.width;
		// On a 1080x1920 screen this gives 1080/640 = 1.6875 and 1920/1136 ≈ 1.69; the matrix
		// built below applies these ratios to all GUI rectangles.
		m_fScaleWidth = Screen.width / m_fScreenWidth;                                                  //宽度缩放的比例
		m_fScaleHeight = Screen.height / m_fScreenHeight;                                               //高度缩放的比例  	
        // Every Yueqi-tagged object must carry an Animation with a clip named Take 001, which
        // PlayAnimation and OnGUI index.
        instruArr=GameObject.FindGameObjectsWithTag("Yueqi");

		gameStart = new Rect(Screen.width / 4, Screen.height / 2, 120, 60);
        yueqi_audio=GetComponent<AudioSource>();
        isGame=false;
        isEnsemble=false;

        m_UIskin = Resources.Load("UIImage/basketball(ui)/GameButton") as GUISkin;
        m_angle = 0;
		         //生成矩阵
        m_matrix = Matrix4x4.TRS(new Vector3(0,0,0),Quaternion.identity,new Vector3(m_fScaleWidth,m_fScaleHeight,1));

        game_rect = new Rect();
        InitControl();
        
    }
    //标准事件实现
    public void InitControl()
    {
        gameObject.GetComponentInParent<ImageEvent>().m_change = this;
    }
    public void ChangeImageFindEvent()
    {
        // The image-found event starts the ensemble whatever mode is active. In game mode, Update
        // keeps running GameMode, so the ensemble timer only counts down once game mode ends.
        Ensemble();
    }
    // Update is called once per frame
    void Update()
    {
        if (isGame)
        {
            GameMode();
        }
        else if (isEnsemble)
        {
            ensembleTime-=Time.deltaTime;
            if (ensembleTime<=0)
            {
                // When the 15 s run out, each animation is switched to play once more, so the
                // looping ensemble stops at the end of its cycle.
                foreach (GameObject g in instruArr)
                {   
                    PlayAnimation(g.transform,WrapMode.Once);
                    isEnsemble=false;
                }
            }
        }
        else
        {
            NormalMode();
        }
    }
    
    /// <summary>
    /// 普通浏览模式
    /// </summary>
    private void NormalMode()
    {
        //在打击乐的范围内产生效果
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 1000, layer))
            {
                ResponseTouch(hit.transform);

            }
        }

    }

    private void Ensemble()
    {
        ensembleTime=15.0f;
        isEnsemble=true;
        yueqi_audio.clip=ensemble_clip;
        yueqi_audio.Play();
        foreach (GameObject g in instruArr)
        {     
            PlayAnimation(g.transform,WrapMode.Loop);
        }
    }

    /// <summary>
    /// 游戏模式
    /// </summary>
    private void GameMode()
    {
        //随机播放一段乐曲并提示
        if (!isPlay)
        {
            // Cleared every frame between rounds, so a tap before the next sound is chosen matches
            // no instrument name.
            instruments = string.Empty;

            // The prompt clip starts once in the window 0.5 to 1.2 s into a round, provided
            // nothing else is playing.
            if (intervalTime >= 0.5f && intervalTime <= 1.2f && !yueqi_audio.isPlaying)
            {
                yueqi_audio.clip = prompt_clip;
                yueqi_audio.Play();
            }

            intervalTime+=Time.deltaTime;
            // After a correct answer, intervalTime resumes from -2, so the next prompt comes 2.5 s
            // later and the next instrument 5 s later.
            if(intervalTime>=3)
            {
                // Random.Range(0, 7) with int bounds gives 0 to 6, covering all seven names in
                // YueqiNum.
                instruments = YueqiNum.NumberToName(UnityEngine.Random.Range(0, 7));
                SwitchAudio(instruments);
                isPlay=true;
                intervalTime=-2.0f;
            }
        }
        //检测触摸
        touchTime+=Time.deltaTime;
        // Taps are judged at most once every 3 s; touchTime resets after any raycast hit, right or
        // wrong.
        if(touchTime>=3&&Input.GetKeyDown(KeyCode.Mouse0))
        {
            ray=Camera.main.ScreenPointToRay(Input.mousePosition);
            if(Physics.Raycast(ray,out hit,1000,layer))
            {
                if(hit.transform.name.Equals(instruments))
                {
                    yueqi_audio.clip=win_clip;
                    yueqi_audio.Play();
                    isPlay=false;
                }
                else
                {
                    // A wrong tap keeps isPlay true, so the same instrument stays the answer.
                    yueqi_audio.clip=failure_clip;
                    yueqi_audio.Play();
                }
                 touchTime=0;
            } 
        }
    }
    
    /// <summary>
    /// 响应点击事件
    /// </summary>
    private void ResponseTouch(Transform instrument)
    {
        PlayAnimation(instrument,WrapMode.Once);
        SwitchAudio(instrument.name);
    }


    private void PlayAnimation(Transform instrument,WrapMode mode)
    {
        Animation ani=instrument.GetComponent<Animation>();
        ani.wrapMode=mode;
        // The trumpet's clip runs 20% faster than the others.
        if ("trumpet".Equals(instrument.name))
        {
            ani["Take 001"].speed=1.2f;
        }
        else
        {
            ani["Take 001"].speed=1.0f;
        }
        ani.CrossFade("Take 001");
    }

    private void SwitchAudio(string name)
    {
        switch (name)
        {
            case "piano":yueqi_audio.clip=piano_clip; yueqi_audio.Play(); break;
            case "flute":yueqi_audio.clip=flute_clip; yueqi_audio.Play(); break;
            case "whistle":yueqi_audio.clip=whistle_clip; yueqi_audio.Play(); break;
            case "violin":yueqi_audio.clip=violin_clip; yueqi_audio.Play(); break;
            case "drum":yueqi_audio.clip=drum_clip; yueqi_audio.Play(); break;
            case "trumpet":yueqi_audio.clip=trumpet_clip; yueqi_audio.Play(); break;
            case "tambourine":yueqi_audio.clip=tambourine_clip; yueqi_audio.Play(); break;
        }
    }

	void OnGUI()
	{
        FreshButtonAngle();
        GUI.skin = m_UIskin;
        GUI.matrix = m_matrix;
        if (isGame)
        {
            if (GUI.Button(BtnPoint(450f, 825f, 150, 150), string.Empty, "normal"))
            {
                FinishGame();
            }
             
        }
        else if (!ARGUIManarge.isCmaera_Front())
        {


            if (GUI.Button(BtnPoint(450f, 825f, 150, 150), string.Empty, "game"))
            {
                // Entering the game hides the GUI handled by the ARCamera's GUIManarge; FinishGame
                // shows it again.
                GameObject.Find("ARCamera").GetComponent<GUIManarge>().SetIsHide(true);

                foreach (GameObject g in instruArr)
                {     

                    // Jumping each looped clip to 99% in Once mode lets any running ensemble
                    // animation finish almost at once.
                    g.GetComponent<Animation>()["Take 001"].wrapMode=WrapMode.Once;
                    g.GetComponent<Animation>()["Take 001"].normalizedTime=0.99f;

                }
                ensembleTime=0;
            StartGame();
        }
        if (GUI.Button(BtnPoint(40f, 825f, 150, 150), string.Empty,  "ensemble"))
        {
            Ensemble();
            yinyue.Simulate(0);
            yinyue.Play();
        }

        }
	}

    /// <summary>
    /// Face-up, face-down and unknown orientations leave the previous angle in place.
    /// </summary>
    private void FreshButtonAngle()
    {
        switch (Input.deviceOrientation)
        {
            case DeviceOrientation.Portrait: m_angle = 0; break;

            case DeviceOrientation.PortraitUpsideDown: m_angle = 180; break;

            case DeviceOrientation.LandscapeLeft: m_angle = 90; break;

            case DeviceOrientation.LandscapeRight: m_angle = 270; break;   
        }
    }

    public Rect BtnPoint(float x, float y, int btnwight, int btnheight, bool isRotation = true)
    {
        //计算出按钮的中心点
        float xAfter = (x + btnwight / 2) * m_fScaleWidth;
        float yAfter = (y + btnheight / 2) * m_fScaleHeight;

         // GUI.matrix is reset before each rotation so the turns of earlier buttons do not add up.
         GUI.matrix = m_matrix;
        if (isRotation)
        {
           GUIUtility.RotateAroundPivot(m_angle, new Vector2(xAfter, yAfter));
        }
        //点击范围
        game_rect.x= x;
        game_rect.y = y;
        game_rect.width = btnwight;
        game_rect.height= btnheight;
        return (game_rect);
    }
    /// <summary>
    /// Clears isEnsemble and stops the audio, so a running ensemble is cut off. Zeroing
    /// intervalTime and touchTime puts the first prompt at 0.5 s, the first instrument at 3 s and
    /// the first judged tap no earlier than 3 s.
    /// </summary>
    private void StartGame()
    {
        isPlay=false;
        isGame=true;
        isEnsemble=false;
        yueqi_audio.Stop();
        intervalTime=0;
        touchTime=0;
    }
    private void FinishGame()
    {
        isPlay=false;
        isGame=false;
        yueqi_audio.Stop();
        GameObject.Find("ARCamera").GetComponent<GUIManarge>().SetIsHide(false);
    }
}
