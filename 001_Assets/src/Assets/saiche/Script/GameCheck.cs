/*
 * Runs the HUD and state machine of the race game. Awake finds and scales the countdown, score and
 * high-score GUITextures. OnGUI draws orientation-rotated buttons and moves gameState from Title
 * through a three-second Begin countdown to Ongoing, and OnTriggerStay switches it to GameOver or
 * Finish when this object touches colliders with certain names. StartGame and FinishGame flip the
 * inherited isGame flag, the RaceControl mode, Time.timeScale and touch movement on the ARCamera's
 * GUIManarge. The score grows with frame time and level, SetScore draws it as one texture per
 * digit, and the best score is kept in a one-line text file.
 */
using System;
using UnityEngine;

public class GameCheck : Race
{
    /// <summary>
    /// Title waits for a press, Begin counts down with time frozen, Ongoing runs freely and
    /// GameOver shows the retry button; Finish is set when the game is left or the Finish collider
    /// is hit, and OnGUI has no case for it.
    /// </summary>
    enum GameState
    {
        Begin,
        Ongoing,
        GameOver,
        Finish,
        Title
    }

    private GameState gameState;
    /// <summary>
    /// Holds Time.realtimeSinceStartup at the moment the countdown began, not the time left; Begin
    /// compares the elapsed real time against 3 seconds.
    /// </summary>
    private float countdown;            //倒数计时器
    public Animator animator;

    RaceControl control;

    /// <summary>
    /// Design resolution of 640x1136 and the ratio of the real screen to it; every layout number in
    /// this class is in design pixels.
    /// </summary>
    float m_fScreenWidth;
    float m_fScreenHeight;
    float m_fScaleWidth;
    float m_fScaleHeight;

    /// <summary>
    /// Fractional score built up each frame; score is its floor and is the value drawn and
    /// compared.
    /// </summary>
    float realScore;
    int score=0;        //分数
    /// <summary>
    /// In-memory best score, loaded from file only when the start button is pressed and raised on
    /// retry when beaten.
    /// </summary>
    int hightScore=0;   //历史最高分

    //显示倒计时纹理
    public GUITexture game_texture;
    //显示当前分数纹理
    public static GUITexture score01_texture;
    /// <summary>
    /// These fields are static, so all GameCheck instances share them and the last Awake to run
    /// decides which textures they point to.
    /// </summary>
    public static GUITexture score02_texture;
    public static GUITexture score03_texture;
    public static GUITexture score04_texture;
    public static GUITexture score05_texture;

    //显示历史最高分纹理
    public static GUITexture hightScore01_texture;
    public static GUITexture hightScore02_texture;
    public static GUITexture hightScore03_texture;
    public static GUITexture hightScore04_texture;
    public static GUITexture hightScore05_texture;

    public static GUITexture gametitle;
    public static GUITexture tryAgain;

    /// <summary>
    /// Skin loaded in Awake whose custom styles "normal" and "game" draw the exit button and the
    /// start and retry buttons.
    /// </summary>
    GUISkin m_UIskin;
    Rect button_rect;
    /// <summary>
    /// Button rotation in degrees, set from device orientation by FreshButtonAngle; m_matrix only
    /// scales design pixels up to the screen.
    /// </summary>
    float m_angle;
    Matrix4x4 m_matrix;



    GUIManarge guiManarge;


    void Awake()
    {
        m_fScreenWidth = 640;
        m_fScreenHeight = 1136;
        // Float division because the divisor is a float; for example, a 1280x2272 screen gives a
        // scale of 2 on both axes.
        m_fScaleWidth = Screen.width / m_fScreenWidth;
        m_fScaleHeight = Screen.height / m_fScreenHeight;
        game_texture = GameObject.Find("CountUI/countdown").GetComponent<GUITexture>();
        score01_texture = GameObject.Find("CountUI/score01").GetComponent<GUITexture>();
        score02_texture = GameObject.Find("CountUI/score02").GetComponent<GUITexture>();
        score03_texture = GameObject.Find("CountUI/score03").GetComponent<GUITexture>();
        score04_texture = GameObject.Find("CountUI/score04").GetComponent<GUITexture>();
        score05_texture = GameObject.Find("CountUI/score05").GetComponent<GUITexture>();
        hightScore01_texture = GameObject.Find("CountUI/hightScore01").GetComponent<GUITexture>();
        hightScore02_texture = GameObject.Find("CountUI/hightScore02").GetComponent<GUITexture>();
        hightScore03_texture = GameObject.Find("CountUI/hightScore03").GetComponent<GUITexture>();
        hightScore04_texture = GameObject.Find("CountUI/hightScore04").GetComponent<GUITexture>();
        hightScore05_texture = GameObject.Find("CountUI/hightScore05").GetComponent<GUITexture>();
        gametitle = GameObject.Find("CountUI/gameTitle").GetComponent<GUITexture>();
        // The title and retry images cover the full design screen, so at scale 2 their inset
        // becomes 1280x2272 pixels.
        gametitle.pixelInset = GetRect(0, 0, m_fScreenWidth, m_fScreenHeight);
        tryAgain = GameObject.Find("CountUI/tryAgain").GetComponent<GUITexture>();
        tryAgain.pixelInset = GetRect(0, 0, m_fScreenWidth, m_fScreenHeight);
        // Score row at design y 950: a label image at x 210, then four digit slots 40 pixels apart
        // from x 340; the high-score row uses the same layout at y 1010.
        score01_texture.pixelInset = GetRect(210, 950, 114, 43);
        score02_texture.pixelInset = GetRect(340, 950, 40, 50);
        score03_texture.pixelInset = GetRect(380, 950, 40, 50);
        score04_texture.pixelInset = GetRect(420, 950, 40, 50);
        score05_texture.pixelInset = GetRect(460, 950, 40, 50);
        hightScore01_texture.pixelInset = GetRect(210, 1010, 124, 50);
        hightScore02_texture.pixelInset = GetRect(340, 1010, 40, 50);
        hightScore03_texture.pixelInset = GetRect(380, 1010, 40, 50);
        hightScore04_texture.pixelInset = GetRect(420, 1010, 40, 50);
        hightScore05_texture.pixelInset = GetRect(460, 1010, 40, 50);

        countdown = Time.realtimeSinceStartup;
        gameState = GameState.Begin;
        game_texture.pixelInset = GetRect(300, 600, 65, 75);
        control = GetComponent<RaceControl>();
        m_UIskin = Resources.Load("UIImage/basketball(ui)/GameButton") as GUISkin;
        m_angle = 0;
        // Scale-only GUI matrix built once from the scale at Awake time; BtnPoint resets
        // GUI.matrix to it before each rotation.
        m_matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(m_fScaleWidth, m_fScaleHeight, 1));
        button_rect = new Rect();
        guiManarge = GameObject.Find("ARCamera").GetComponent<GUIManarge>();
    }

    void OnEnable()
    {
        // Shows the HUD textures and syncs the animator with isGame; speed grows by 10% per level,
        // so level 3 plays at 1.3x.
        SetTextureAct(true);

        if (isGame)
        {
            animator.SetBool("isGame", true);
            animator.speed = 1+level*0.1f;
        }
        else 
        {
            animator.SetBool("isGame", false);
        }
    }
    void OnDisable()
    {
        // Hides the HUD, clears the title and retry images, and lets the ARCamera handle touch
        // movement again.
        SetTextureAct(false);
        gametitle.texture = null;
        tryAgain.texture = null;
        GameObject.Find("ARCamera").GetComponent<GUIManarge>().isCanMoveTouch = true;
    }

    void SetTextureAct(bool act)
    {
        game_texture.enabled = act;
        game_texture.enabled = act;
        score01_texture.enabled = act;
        score02_texture.enabled = act;
        score03_texture.enabled = act;
        score04_texture.enabled = act;
        score05_texture.enabled = act;
        hightScore01_texture.enabled = act;
        hightScore02_texture.enabled = act;
        hightScore03_texture.enabled = act;
        hightScore04_texture.enabled = act;
        hightScore05_texture.enabled = act;
    }

    /// <summary>
    /// Returns the number on the last line of the score file, first creating the file with "0" if
    /// it is absent. An empty file gives 0, and a non-numeric line makes int.Parse throw. The local
    /// variable hides the field, so callers must store the result themselves.
    /// </summary>
    public int ReadHightScore() 
    {
        int hightScore=0;
        string path;
        try
        {
            path = IOSManager.GetDBPath()+"/HightScore.txt";
        }
        catch
        {
            // Any exception from GetDBPath falls back to a path relative to the working directory.
            path = "Assets\\04saiche\\HightScore.txt";
        }
        if (!System.IO.File.Exists(path))
        {
            using (System.IO.StreamWriter sw = System.IO.File.CreateText(path))
            {
                sw.WriteLine("0");
            }
        }
        using (System.IO.StreamReader sr=System.IO.File.OpenText(path))
        {
            string line = string.Empty;
            while ((line=sr.ReadLine())!=null)
            {
                hightScore = int.Parse(line);
            }
        }

            return hightScore;
    }

    /// <summary>
    /// CreateText truncates the file, so afterwards it holds only this one score line.
    /// </summary>
    public void WriteHightScore(int score)
    {
        string path;
        try
        {
            path = IOSManager.GetDBPath() + "/HightScore.txt";
        }
        catch
        {
            path = "Assets\\04saiche\\HightScore.txt";
        }
        using (System.IO.StreamWriter sw = System.IO.File.CreateText(path))
        {
                sw.WriteLine(score);
        }
    }


    /// <summary>
    /// Acts only in Title, where it picks the title image by device orientation if the
    /// great-grandparent is named Car. While the primary mouse button is held it moves to Begin and
    /// restarts the real-time countdown. In any other state it clears the title image.
    /// </summary>
    void GameTitle()
    {
        if (gameState == GameState.Title)
        {
            if (transform.parent.parent.parent.name.Equals("Car"))
            {
                switch (Input.deviceOrientation)
                {
                    case DeviceOrientation.Portrait:
                        gametitle.texture = Resources.Load<Texture2D>("UIImage/basketball(ui)/title");
                        break;
                    case DeviceOrientation.LandscapeRight:
                        gametitle.texture = Resources.Load<Texture2D>("UIImage/basketball(ui)/title4");
                        break;
                    case DeviceOrientation.PortraitUpsideDown:
                        gametitle.texture = Resources.Load<Texture2D>("UIImage/basketball(ui)/title3");
                        break;
                    case DeviceOrientation.LandscapeLeft:
                        gametitle.texture = Resources.Load<Texture2D>("UIImage/basketball(ui)/title2");
                        break;
                    default:
                        gametitle.texture = Resources.Load<Texture2D>("UIImage/basketball(ui)/title");
                        break;

                }
            }
            else
            {
                gametitle.texture = Resources.Load<Texture2D>("UIImage/basketball(ui)/title");
            }
            if (Input.GetKey(KeyCode.Mouse0))
            {
                gameState = GameState.Begin;
                countdown = Time.realtimeSinceStartup;
            }
        }
        else
        {
            gametitle.texture = null;
        }
    }

    /// <summary>
    /// Scales a design-pixel rectangle to screen pixels for GUITexture.pixelInset; for example, at
    /// scale 2, GetRect(210, 950, 114, 43) gives (420, 1900, 228, 86).
    /// </summary>
    public Rect GetRect(float left, float top, float width, float hight)
    {
        return new Rect(left * m_fScaleWidth, top * m_fScaleHeight, width * m_fScaleWidth, hight * m_fScaleHeight);
    }

    /// <summary>
    /// Only the other object's name matters here. Setting Time.timeScale to 0 freezes scaled time
    /// until a button press restores it.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.name.Equals("GameOver")||other.name.Equals("Obstacle"))
        {
            gameState = GameState.GameOver;
            Time.timeScale = 0;
            // A tie counts as a record, so an equal score is also written to the file.
            if (hightScore<=score)
            {
                WriteHightScore(score);
                InterfaceManager.ShowBoxLabel("新纪录！");
            }
        }
        if (other.name.Equals("Finish"))
        {
            gameState = GameState.Finish;
            Time.timeScale = 0;
        }
    }


    /// <summary>
    /// Called several times per frame, once per GUI event. Scale and rotation are refreshed on
    /// every call, but levelling and scoring run only on Repaint so they advance once per frame.
    /// </summary>
    void OnGUI()
    {
        //尺寸匹配  在跳转的时候会出现问题
        m_fScreenWidth = 640;
        m_fScreenHeight = 1136;
        m_fScaleWidth = Screen.width / m_fScreenWidth;
        m_fScaleHeight = Screen.height / m_fScreenHeight;

        FreshButtonAngle();
        GUI.skin = m_UIskin;
        GUI.matrix = m_matrix;
        //这是游戏UI的显示
        //显示分数

        if (isGame)
        {
            // While a game is active the ARCamera ignores touch movement; StartGame sets the same
            // flag and FinishGame clears it.
            guiManarge.isCanMoveTouch = false;
            GameTitle();
            if (Event.current.type == EventType.Repaint) LevelUp();
            //UI上游戏退出的按钮
            if (GUI.Button(BtnPoint(450, 825, 150, 150), string.Empty, "normal"))
            {
                // The exit button is drawn in every in-game state and returns RaceControl to
                // normal mode.
                FinishGame();
            }
            switch (gameState)
            {
                // Title refreezes scaled time on each GUI call until GameTitle switches to Begin.
                case GameState.Title:

                    //显示runGame标题（在UI预设体中放置一个UI背景图，以后在调试的时候，可以做成动态显示3D模型，加上效果
                    Time.timeScale = 0;
                    break;
                // Begin measures real time, which keeps running while timeScale is 0, so the
                // countdown can finish while the game is frozen.
                case GameState.Begin:
                    //开局倒计时3秒
                    if (Time.realtimeSinceStartup - countdown > 3)
                    {


                        //显示倒计时终结标志前3位
                        gameState = GameState.Ongoing;
                        game_texture.texture = null;


                        // Unfreezing here starts obstacle movement and scoring, which both use
                        // scaled deltaTime.
                        Time.timeScale = 1;

                    }
                    else
                    {
                        // The image index is floor(4 - elapsed): 0.5 s elapsed shows 3, 1.2 s
                        // shows 2 and 2.9 s shows 1. realScore is held at 0, and with timeScale 0
                        // deltaTime is 0, so IncreaseScore adds nothing.
                        Time.timeScale = 0;

                        //开局倒计时UI显示
                        string countdown_path = "UIImage/basketball(ui)/basketball(ui)_" + (Mathf.FloorToInt(4 - (Time.realtimeSinceStartup - countdown)));
                        game_texture.texture = Resources.Load<Texture2D>(countdown_path);
                        realScore = 0;
                    }
                    break;
                case GameState.Ongoing:
                    break; 
                case GameState.GameOver:
                    // The retry image is loaded once and kept until the retry button or FinishGame
                    // clears it.
                    if (tryAgain.texture==null)
                    {
                        tryAgain.texture = Resources.Load<Texture2D>("UIImage/basketball(ui)/tryAgain");
                    }
                    if (GUI.Button(BtnPoint(255, 600, 150, 150), string.Empty, "game"))
                    {
                        tryAgain.texture = null;
                        // Updates the on-screen best before restarting, because StartGame resets
                        // score. Since isGame is still true, StartGame goes straight to Begin and
                        // restarts the countdown.
                        if (score>=hightScore)
                        {
                            hightScore = score;
                            SetScore(hightScore, hightScore02_texture, hightScore03_texture, hightScore04_texture, hightScore05_texture);
                        }
                        StartGame();
                    }
                    break;
            }

        }
        else
        {
            //regame按钮界面
            if (!ARGUIManarge.isCmaera_Front())
            {
                // This start button appears only while ARGUIManarge.isCmaera_Front() is false.
                // StartGame enters Title because isGame is still false, and then the best score is
                // read from file and drawn.
                if (GUI.Button(BtnPoint(450, 825, 150, 150), string.Empty, "game"))
                {
                    StartGame();
                    hightScore = ReadHightScore();
                    hightScore01_texture.texture = SelectTextut(26);
                    SetScore(hightScore, hightScore02_texture, hightScore03_texture, hightScore04_texture, hightScore05_texture);
                }
            }
        }
        // IncreaseScore checks isGame itself, so outside a game this call changes nothing.
        if (Event.current.type == EventType.Repaint) IncreaseScore();   //OnGUI每帧调用多次，只在Repaint时计分
    }


    /// <summary>
    ///Rect的重新定位函数
    /// </summary>
    /// <param name="x">橫向坐标</param>
    /// <param name="y">纵向坐标</param>
    /// <param name="btnwight">矩形宽</param>
    /// <param name="btnheight">矩形高</param>
    /// <param name="isRotation">旋转标志</param>
    /// <returns></returns>
    public Rect BtnPoint(float x, float y, int btnwight, int btnheight, bool isRotation = true)
    {
        // The pivot is the button centre in screen pixels, using integer halves; x 450 with width
        // 150 gives (450 + 75) times the width scale.
        float pivot_x = (x + (btnwight / 2)) * m_fScaleWidth;
        float pivot_y = (y + (btnheight / 2)) * m_fScaleHeight;
        // Resetting the matrix first stops rotations from stacking across the several buttons
        // drawn in one OnGUI call.
        GUI.matrix = m_matrix;


        if (isRotation)
        {
            GUIUtility.RotateAroundPivot(m_angle, new Vector2(pivot_x, pivot_y));
        }

        // The rect stays in design pixels because the GUI matrix does the scaling; the same Rect
        // instance is reused on every call.
        button_rect.x = x;
        button_rect.y = y;
        button_rect.width = btnwight;
        button_rect.height = btnheight;
        return button_rect;
    }

    void FreshButtonAngle()
    {
        // Face-up, face-down and unknown orientations match no case, so the previous angle is
        // kept.
        switch (Input.deviceOrientation)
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

    public override void LevelUpEvent()
    {
        // Same speed rule as OnEnable, applied each time Race.LevelUp raises the level.
        animator.speed = 1 + level * 0.1f;
    }


    void StartGame()
    {
        // Starting from outside a game shows the title screen first; a restart from inside a game
        // skips straight to the countdown.
        if (!isGame)
        {
            gameState = GameState.Title;
        }
        else 
        {
            gameState = GameState.Begin;
            countdown = Time.realtimeSinceStartup;
        }
        // Switches RaceControl into game mode and unfreezes time, so the Title or Begin logic in
        // OnGUI takes over timing.
        control.GameMode();
        Time.timeScale = 1;
        level = 0;

        isGame = true;
        animator.SetBool("isGame", true);

        realScore = 0;
        score = 0;
        guiManarge.isCanMoveTouch = false;

        GameObject.Find("ARCamera").GetComponent<GUIManarge>().SetIsHide(true);
    }

    /// <summary>
    /// Leaves the game. Finish has no OnGUI case, so afterwards only the start button is drawn; all
    /// HUD images are cleared and the ARCamera UI is shown again.
    /// </summary>
    void FinishGame()
    {
        control.NormalMode();
        gameState = GameState.Finish;
        Time.timeScale = 1;
        level = 0;
        isGame = false;
        animator.SetBool("isGame", false);
        guiManarge.isCanMoveTouch = true;
        SetTureAct(true);
        GameObject.Find("ARCamera").GetComponent<GUIManarge>().SetIsHide(false);
    }

    public void IncreaseScore()
    {
        if (isGame)
        {
            score01_texture.texture = SelectTextut(25);
            // Points per second are 7 + 2 × level. At level 0 and 60 fps one frame adds about
            // 0.117, so the shown score reaches 7 after one second; at level 3 the rate is 13 per
            // second.
            realScore += (7+level*2) * Time.deltaTime;
            score = Mathf.FloorToInt(realScore);
            SetScore(score, score02_texture, score03_texture, score04_texture, score05_texture);
        }
    }
    public void SetTureAct(bool act)
    {
        game_texture.texture = null;

        score01_texture.texture = null;
        score02_texture.texture = null;
        score03_texture.texture = null;
        score04_texture.texture = null;
        score05_texture.texture = null;

        hightScore01_texture.texture = null;
        hightScore02_texture.texture = null;
        hightScore03_texture.texture = null;
        hightScore04_texture.texture = null;
        hightScore05_texture.texture = null;
        tryAgain.texture = null;
    }

    void SetScore(int score, GUITexture gui1, GUITexture gui2, GUITexture gui3, GUITexture gui4)
    {
        // Picks the case by digit count and fills the slots from the left; 374 gives 3, 7 and 4
        // and clears the fourth slot. Scores with five or more digits match no case and leave the
        // slots as they were.
        switch (score.ToString().Length)
        {
            case 1:
                gui1.texture = SelectTextut(score);
                gui2.texture = null;
                gui3.texture = null;
                gui4.texture = null;
                break;
            case 2:
                gui1.texture = SelectTextut(score / 10);
                gui2.texture = SelectTextut(score % 10);
                gui3.texture = null;
                gui4.texture = null;
                break;
            case 3:
                gui1.texture = SelectTextut(score / 100);
                gui2.texture = SelectTextut((score / 10) % 10);
                gui3.texture = SelectTextut((score % 10));
                gui4.texture = null;
                break;
            case 4:
                gui1.texture = SelectTextut(score / 1000);
                gui2.texture = SelectTextut((score / 100) % 10);
                gui3.texture = SelectTextut((score / 10) % 10);
                gui4.texture = SelectTextut((score % 10));
                break;
        }
    }

    /// <summary>
    /// Loads the image with this index from Resources; digits 0–9 load their own images, and the
    /// countdown in OnGUI uses the same naming.
    /// </summary>
    static Texture2D SelectTextut(int index)
    {
        string path = "UIImage/basketball(ui)/basketball(ui)_" + index;
        return Resources.Load<Texture2D>(path);
    }
}
