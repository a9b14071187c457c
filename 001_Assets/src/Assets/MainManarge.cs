/*
 * Drives one image target. Once StartGame adds it and CheckAndInit finds room and an activated
 * image, Update watches whether the whole target rectangle is on screen. The first time it is, a
 * short coroutine asks the ImageCutManarge to grab the camera image. ChangeAllImage then loads the
 * models through the ModelManarge, swaps their textures for the captured image and shows them,
 * while OnGUI draws help text and the scanning area until loading ends. function_Model is only
 * created by InitModelManarge, yet CheckAndInit, LoadModel, MissingGame and the color and reset
 * methods use it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ALSARIX.Model;
using ALSARIX.BLL;

//当前活动【自动注册】的自定义AR目标管理类
public class MainManarge : MonoBehaviour
{

    /// <summary>
    /// Scale from the reference layout to the real screen, recomputed in every OnGUI call so that
    /// screen rotation is followed.
    /// </summary>
    float m_fScaleWidth = 0;
    float m_fScaleHeight = 0;
    public string m_TargetImageName;                       //当前图片的名称
    public ImageCutManarge function_cut;
    public ChangeModelTextureManarge function_change;
    public ModelManarge function_Model;
    public GetImageInterface m_ImageIn;
    public bool hasStart = false;
    public Image_Scene_Type imageType = Image_Scene_Type.None;
    public bool m_isCut = false;
    Texture2D Helpimage;
    bool isReSet = false;
    string chuli;
    string imagetips;
    int ScaleState = 0; //0：原始大小 ，1 放大,-1缩小
    GUISkin m_UIskin;
    public GameObject cam;
    public Camera m_eyeCamera;
    /// <summary>
    /// 是否录音
    /// </summary>
    public bool IsRecord = true;
    /// <summary>
    /// 设置图片比例
    /// </summary>
    private Vector2 m_size = new Vector2(0, 0);
    /// <summary>
    /// 是否是讲解图片
    /// </summary>
    public bool m_isLoading = true;

    /// <summary>
    /// Reference layout size used by OnGUI, which swaps it to 1136x640 when the screen is wider
    /// than tall. For a 1080x1920 portrait screen the GUI scale becomes 1080/640 = 1.6875 by
    /// 1920/1136 ≈ 1.69.
    /// </summary>
    private float m_fScreenWidth = 640f;        //固定屏幕分辨率宽度
    private float m_fScreenHeight = 1136f;       //固定屏幕分辨率高度
    private Texture2D WhiteImage;
    private Texture2D SampleImage;
    /// <summary>
    /// Blocks ChangeModelsSize after one step until CanChange is called.
    /// </summary>
    bool isCanChange = true;

    /// <summary>
    /// Returns the image held by the ImageCutManarge, which CheckAndInit fetches into function_cut
    /// on first start.
    /// </summary>
    public Texture2D TargetImage()
    {
        return function_cut.m_Targettext;
    }

    /// <summary>
    /// Accepts the size only while it is still (0, 0), so the first non-zero size set here is kept
    /// and later calls are ignored.
    /// </summary>
    public void setImageTargetSize(Vector2 size)
    {
        if (m_size.Equals(new Vector2(0, 0)))
        {
            m_size = size;
        }
    }

    public Vector2 getImageTargetSize()
    {
        return m_size;
    }
    // Use this for initialization
    void Start()
    {
        m_fScaleWidth = Screen.width * 1f / m_fScreenWidth;
        m_fScaleHeight = Screen.height * 1f / m_fScreenHeight;
        m_UIskin = Resources.Load("UIImage/TooleGUISkin") as GUISkin;
        Helpimage = Resources.Load("UIImage/UI(inside)/UI(right,wrong)") as Texture2D;
        // Looks the camera up by the name ARCamera. The model manager's audio and
        // IsImageAllInScene rely on the cam and m_eyeCamera found here.
        cam = GameObject.Find("ARCamera");
        m_eyeCamera = cam.GetComponentInChildren<Camera>();
    }
    /// <summary>
    /// Creates the model manager only once. Later calls, even with another type T, keep the first
    /// instance and its settings.
    /// </summary>
    public void InitModelManarge<T>(MainManarge m_main) where T : ModelManarge, new()
    {
        if (function_Model == null)
        {
            function_Model = new T();
            function_Model.m_MainManarge = m_main;
            function_Model.TargetName = m_TargetImageName;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Only a started target that is in view is classified. Each frame it becomes AllIN when
        // all four corners project inside the screen, and IN otherwise.
        if (hasStart && imageType != Image_Scene_Type.None)
        {
            if (IsImageAllInScene())
            {
                imageType = Image_Scene_Type.AllIN;
            }
            else
            {
                imageType = Image_Scene_Type.IN;
            }

            // m_isCut makes the capture start only once. MissingGame (when IsRecord is off) and
            // ReSetScene clear it again.
            if (imageType == Image_Scene_Type.AllIN && !m_isCut)
            {
                m_isCut = true;
                StartCoroutine(startCutImage());
            }
        }
    }

    void OnGUI()
    {
        if (IOSManager.m_isUIShow && m_isLoading && hasStart && imageType != Image_Scene_Type.None)
        {
            GUI.skin = m_UIskin;
            // The tip texts are fetched once in the current language and then cached, so a later
            // language switch does not refresh them.
            if (chuli == null)
            {
                chuli = LanguageManager.GetTipsText("chuli", LanguageManager.m_Nowlanguage);
                imagetips = LanguageManager.GetTipsText("imageTips", LanguageManager.m_Nowlanguage);
            }
            if (Screen.width > Screen.height)
            {
                m_fScreenWidth = 1136f;
                m_fScreenHeight = 640f;
            }
            else
            {
                m_fScreenWidth = 640f;
                m_fScreenHeight = 1136f;
            }
            m_fScaleWidth = Screen.width * 1f / m_fScreenWidth;
            m_fScaleHeight = Screen.height * 1f / m_fScreenHeight;
            // Scales all GUI drawing so the fixed rectangles below, given in reference units, fit
            // the real screen.
            GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(m_fScaleWidth, m_fScaleHeight, 1f));
            GUIStyle MyButton_style = new GUIStyle();
            MyButton_style.normal.background = null;
            MyButton_style.normal.textColor = new Color(1, 1, 1);
            MyButton_style.fontSize = 40;
            MyButton_style.wordWrap = true;
            MyButton_style.font = Resources.Load(string.Empty) as Font;
            Rect ShowArea, TipSize, ShowArea1;
            if (Screen.width > Screen.height)
            {
                // Rects use integer halves, e.g. the landscape ShowArea starts at x = 568 - 320 =
                // 248 and the portrait one at y = 568 - 247 = 321.
                ShowArea = new Rect(1136 / 2 - 640 / 2, 73, 640, 494);
                TipSize = new Rect(1136 / 2 - 240 / 2, 300, 240, 40);
                ShowArea1 = new Rect(1136 / 2 - 540 / 2, 520, 540, 100);
            }
            else
            {
                ShowArea = new Rect(0, 1136 / 2 - 495 / 2, 640, 494);
                TipSize = new Rect(640 / 2 - 240 / 2, 448, 240, 40);
                ShowArea1 = new Rect(640 / 2 - 540 / 2, 720, 540, 100);
            }

            // While only part of the target is in view, the help image and tip are shown. Once it
            // is fully in view, the processing text replaces them.
            if (imageType == Image_Scene_Type.IN)
            {
                GUI.DrawTexture(ShowArea, Helpimage);
                GUI.Label(ShowArea1, imagetips, MyButton_style);
            }
            else
            {
                GUI.Label(TipSize, chuli, MyButton_style);
            }            
            

            if (MainControlManager.m_ScanningArea)
            {
                MainControlManager.m_ScanningArea.SetActive(true);
                MainControlManager.m_ScanningArea.transform.localPosition = gameObject.transform.localPosition;
                MainControlManager.m_ScanningArea.transform.localRotation = gameObject.transform.localRotation;
                // The scanning area follows this target's pose and is scaled to a tenth of m_size,
                // e.g. (200, 100) gives (20, 1, 10).
                MainControlManager.m_ScanningArea.transform.localScale = new Vector3(m_size.x / 10, 1, m_size.y / 10);
            }
        }
    }

    public bool IsImageAllInScene()
    {
        float height;
        Vector3 LeftTop;
        Vector3 LeftBotton;
        Vector3 RightBotton;
        Vector3 RightTop;
        // Corners are built on the local XZ plane with the longer side normalized to 1, so it
        // spans ±0.5 and the shorter side ±short/long/2. For m_size (200, 100), height is 100 / 2
        // / 200 = 0.25, giving corners (±0.5, 0, ±0.25). With m_size still (0, 0), the else branch
        // divides 0 by 0, the corners become NaN and every comparison fails, so the method returns
        // false.
        if (m_size.x > m_size.y)
        {
            height = m_size.y / 2 / m_size.x;
            LeftTop = this.gameObject.transform.localToWorldMatrix.MultiplyPoint3x4(new Vector3(-0.5f, 0, -height));
            LeftBotton = this.gameObject.transform.localToWorldMatrix.MultiplyPoint3x4(new Vector3(-0.5f, 0, height));
            RightBotton = this.gameObject.transform.localToWorldMatrix.MultiplyPoint3x4(new Vector3(0.5f, 0, height));
            RightTop = this.gameObject.transform.localToWorldMatrix.MultiplyPoint3x4(new Vector3(0.5f, 0, -height));
        }
        else
        {
            height = m_size.x / 2 / m_size.y;
            LeftTop = this.gameObject.transform.localToWorldMatrix.MultiplyPoint3x4(new Vector3(-height, 0, -0.5f));
            LeftBotton = this.gameObject.transform.localToWorldMatrix.MultiplyPoint3x4(new Vector3(height, 0, -0.5f));
            RightBotton = this.gameObject.transform.localToWorldMatrix.MultiplyPoint3x4(new Vector3(height, 0, 0.5f));
            RightTop = this.gameObject.transform.localToWorldMatrix.MultiplyPoint3x4(new Vector3(-height, 0, 0.5f));
        }

        Vector3 ScreenLeftTop = m_eyeCamera.WorldToScreenPoint(LeftTop);
        Vector3 ScreenLeftBotton = m_eyeCamera.WorldToScreenPoint(LeftBotton);
        Vector3 ScreenRightBotton = m_eyeCamera.WorldToScreenPoint(RightBotton);
        Vector3 ScreenRightTop = m_eyeCamera.WorldToScreenPoint(RightTop);

        // All four projected corners must lie within 0..Screen.width and 0..Screen.height. Only
        // the x and y of each screen point are checked.
        if (ScreenLeftTop.x >= 0 && ScreenLeftTop.y >= 0 && ScreenLeftBotton.x >= 0 && ScreenLeftBotton.y >= 0 && ScreenRightBotton.x >= 0 && ScreenRightBotton.y >= 0 && ScreenRightTop.x >= 0 && ScreenRightTop.y >= 0
            && ScreenLeftTop.x <= Screen.width && ScreenLeftTop.y <= Screen.height && ScreenLeftBotton.x <= Screen.width && ScreenLeftBotton.y <= Screen.height && ScreenRightBotton.x <= Screen.width && ScreenRightBotton.y <= Screen.height && ScreenRightTop.x <= Screen.width && ScreenRightTop.y <= Screen.height)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public void setTargetName(string m_name)
    {
        m_TargetImageName = m_name;
        // Loads the sample image used by ChangeColorMode from ChangeImage/ plus the target name.
        // It is null when no such resource exists.
        SampleImage = Resources.Load("ChangeImage/" + m_name) as Texture2D;
    }
    
    /// <summary>
    /// 开启游戏
    /// </summary>
    public void StartGame()
    {
        MainControlManager.AddTarget(this);
        CheckAndInit();
    }
    /// <summary>
    /// 判断是否激活已注册图片
    /// </summary>
    public void CheckAndInit()
    {
        // Nothing happens once the on-screen count has reached MaxINScreenNum. The target then
        // stays added by StartGame but is not shown.
        if (MainControlManager.TargetINScreenCount() < MainControlManager.MaxINScreenNum)       //判断已经识别是否超过最大值
        {
            MainControlManager.AddShowTarget(this);
            MainControlManager control = GameObject.Find("ARCamera").GetComponent<MainControlManager>();
            if (control.isNowImageActivation(m_TargetImageName))                                                       //判断当前图片是否激活
            {
                // A false result from ChangeTarget resets Time.timeScale to 1, and a true result
                // changes nothing here.
                if (MainControlManager.ChangeTarget(GetComponent<MainManarge>(), false)) 
                {
                }
                else
                {
                    Time.timeScale = 1;
                }
                // A target that was started before and kept its models under IsRecord just shows
                // them again, including audio.
                if (IsRecord && hasStart)
                {
                    ModelManarge.ShowObject(gameObject);
                    function_Model.ModelINScreen();
                }
                // On first start only, this shows the scanning area, fetches the ImageCutManarge
                // and copies the target name to the model manager before marking the target
                // started.
                if (!hasStart)              //点击添加的图片首次加载模型信息
                {
                    MainControlManager.m_ScanningArea.SetActive(true);
                    MainControlManager.m_ScanningArea.transform.localScale = new Vector3(m_size.x /10, 1, m_size.y /10);
                    function_cut = GetComponent<ImageCutManarge>();
                    function_Model.TargetName = m_TargetImageName;
                    hasStart = true;
                }
                imageType = Image_Scene_Type.IN;
            }
            else if(!control.isOpenActivation)
            {
                // For an image that is not activated, the prompt is shown only while
                // isOpenActivation is false, naming the ARCamera object and startActivation, and
                // the screen is locked to portrait.
                IOSManager.ShowBox(LanguageManager.GetTipsText("jihuo1", LanguageManager.m_Nowlanguage), LanguageManager.GetTipsText("jihuotips", LanguageManager.m_Nowlanguage), "ARCamera", "startActivation");
                control.isOpenActivation = true;
                Screen.orientation = ScreenOrientation.Portrait;
                Screen.autorotateToLandscapeLeft = false;                                                       //屏幕自动向左旋转
                Screen.autorotateToLandscapeRight = false;
                Screen.autorotateToPortrait = true;
                Screen.autorotateToPortraitUpsideDown = false;
            }
        }
    }

    IEnumerator startCutImage()
    {
        // Waits 0.1 s, then sets isReSet so that ReSetScene has something to undo, and asks the
        // cutter for the camera image.
        yield return new WaitForSeconds(0.1f);
        isReSet = true;
        function_cut.GetCameraImage();
    }

    public void ChangeAllImage()
    {
        m_isLoading = false;
        if (MainControlManager.m_ScanningArea)
        {
            MainControlManager.m_ScanningArea.SetActive(false);
        }
        LoadModel();
    }

    private void LoadModel()
    {
        // The order matters: prefabs must exist before ChangeallText can swap their textures, and
        // the object is shown last.
        function_Model.LoadAllPrefabs();
        function_Model.ChangeallText();
        ModelManarge.ShowObject(gameObject);
        function_Model.ModelINScreen();
    }

    public void EndLoading()
    {
        m_isLoading = false;
        if (MainControlManager.m_ScanningArea)
        {
            MainControlManager.m_ScanningArea.SetActive(false);
        }
    }
    public void MissingGame()
    {
        // Only a started target has models to hide or remove. RemoveTarget below runs either way.
        if (hasStart)
        {
            if (MainControlManager.m_ScanningArea)
            {
                MainControlManager.m_ScanningArea.SetActive(false);
            }
            // With IsRecord, the models are kept hidden for a later CheckAndInit to show again.
            // Without it, they are destroyed and the flags reset, so the next sighting loads and
            // captures anew.
            if (IsRecord)
            {
                function_Model.ModelLeaveScreen();
                ModelManarge.HideObject(gameObject);
            }
            else
            {
                function_Model.RemoveAllPrefabs();
                hasStart = false;
                m_isCut = false;
                m_isLoading = true;
            }
            imageType = Image_Scene_Type.None;
        }
        MainControlManager.RemoveTarget(this);
    }
    public void ReSetScene()
    {
        // Acts only after startCutImage has run. It clears the models and flags and restores the
        // size if it was scaled.
        if (isReSet)
        {
            isReSet = false;
            function_Model.RemoveAllPrefabs();
            m_isLoading = true;
            m_isCut = false;
            hasStart = false;
            ResetSize();
        }
    }
    /// <summary>
    /// 改变色彩
    /// </summary>
    public bool ChangeColorMode()
    {
        // Toggles between the sample image (from 1) and the captured image (from -1) and flips the
        // shared mode. Any other value does nothing, and the method always returns true.
        switch (MainControlManager.isColorMode)
        {
            case 1:
                function_Model.ChangeallText(SampleImage);
                MainControlManager.isColorMode = -1;
                break;
            case -1:
                function_Model.ChangeallText(TargetImage());
                MainControlManager.isColorMode = 1;
                break;
        }
        return true;
    }

    /// <summary>
    /// 视角转换
    /// </summary>
    public void ChangeModelsSize()
    {
        if (isCanChange)
        {
            // Cycles the shared isMagnifying state 0 → 1 (double), 1 → -1 (half) and -1 → 0
            // (original); any value besides -1 and 0 goes to half. For m_size (200, 100) that
            // sends (400, 200), then (100, 50), then (200, 100) to ChangeModelSize on this
            // object's components.
            if (MainControlManager.isMagnifying == -1)
            {
                Debug.Log("恢复！");
                MainControlManager.isMagnifying = 0;
                ScaleState = 0;
                SendMessage("ChangeModelSize", m_size);
            }
            else if (MainControlManager.isMagnifying == 0)
            {
                Debug.Log("放大！");
                MainControlManager.isMagnifying = 1;
                ScaleState = 1;
                SendMessage("ChangeModelSize", m_size * 2);
            }
            else
            {
                Debug.Log("缩小！");
                MainControlManager.isMagnifying = -1;
                ScaleState = -1;
                SendMessage("ChangeModelSize", m_size * 0.5f);
            }
            isCanChange = false;
        }
    }
    public void CanChange()
    {
        isCanChange = true;
    }
    public void ResetSize()
    {
        // Restores the original size only when a scale is in effect, and leaves the shared
        // isMagnifying value as it is.
        if (ScaleState != 0)
        {
            Debug.Log("恢复！");
            ScaleState = 0;
            SendMessage("ChangeModelSize", m_size);
        }
    }
    /// <summary>
    /// None marks a target that is not started or is out of view. IN marks one that is partly in
    /// view, and AllIN one with all four corners on screen.
    /// </summary>
    public enum Image_Scene_Type
    {
        None,    //没有
        IN,     //在画面中查看
        AllIN,  //画面中所有
    }
}
