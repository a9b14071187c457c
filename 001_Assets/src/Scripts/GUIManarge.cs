/*
 * Draws five image buttons each OnGUI pass, laid out on a fixed 640×1136 canvas that a scale
 * matrix stretches to the real screen. The buttons load "UIScene", reset, switch colour mode,
 * resize the models, or start the photo coroutine of the MainControlManager on this same
 * GameObject. Nothing is drawn while SetIsHide(true) is in effect or IOSManager.isCanShowUI()
 * returns false.
 */
using UnityEngine;

/// <summary>
/// AR界面按钮：重置、色彩模式、模型大小、拍照、返回
/// </summary>
public class GUIManarge : MonoBehaviour
{
    /// <summary>
    /// 是否可以滑动操作
    /// </summary>
    public bool isCanMoveTouch = true;

    private bool m_isHide;
    private GUISkin m_UIskin;
    private float m_fScreenWidth = 640f;        //固定屏幕分辨率宽度
    private float m_fScreenHeight = 1136f;      //固定屏幕分辨率高度

    void Start()
    {
        // The button styles "BackBtn", "ResetBtn", "ColorBtn", "SizeBtn" and "PhotoBtn" are looked
        // up by name in this skin.
        m_UIskin = Resources.Load("UIImage/TooleGUISkin") as GUISkin;
    }

    public void SetIsHide(bool isHide)
    {
        m_isHide = isHide;
    }

    /// <summary>
    /// 是否在录像（本应用不录像）
    /// </summary>
    public bool GetIsVideo()
    {
        return false;
    }

    /// <summary>
    /// “未涂色”弹窗回调：重置后重新扫描
    /// </summary>
    public void FreshBtnCB()
    {
        MainControlManager.reSetAll();
    }

    void OnGUI()
    {
        if (m_isHide || !IOSManager.isCanShowUI())
        {
            return;
        }
        GUI.skin = m_UIskin;
        // Example: on a 1080×1920 screen the scale is 1.6875 by about 1.690, so the back button's
        // rect (520,20,100,100) covers roughly x 877 to 1046. On other aspect ratios the two
        // factors differ and the buttons stretch.
        GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(Screen.width / m_fScreenWidth, Screen.height / m_fScreenHeight, 1f));

        if (GUI.Button(new Rect(520, 20, 100, 100), string.Empty, "BackBtn"))
        {
            Application.LoadLevel("UIScene");
        }
        if (GUI.Button(new Rect(30, 1016, 100, 100), string.Empty, "ResetBtn"))
        {
            MainControlManager.reSetAll();
        }
        if (GUI.Button(new Rect(190, 1016, 100, 100), string.Empty, "ColorBtn"))
        {
            MainControlManager.AllModelChangeColorMode();
        }
        if (GUI.Button(new Rect(350, 1016, 100, 100), string.Empty, "SizeBtn"))
        {
            MainControlManager.AllModelScale();
        }
        if (GUI.Button(new Rect(510, 1016, 100, 100), string.Empty, "PhotoBtn"))
        {
            // Needs a MainControlManager on the same GameObject, because the coroutine is fetched
            // from it here.
            StartCoroutine(GetComponent<MainControlManager>().SaveNowCameraImageToLocal());
        }
    }
}
