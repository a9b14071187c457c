/*
 * Copies the whole current screen into the m_text texture of the ImageCutManarge it was given.
 */
using UnityEngine;

/// <summary>
/// 获取手机屏幕上的摄像机画面
/// </summary>
public class GetImageInterface
{
    private ImageCutManarge m_cut;

    public GetImageInterface(ImageCutManarge cut)
    {
        m_cut = cut;
    }

    /// <summary>
    /// 把屏幕画面读入ImageCutManarge.m_text
    /// </summary>
    public void getScreenImage()
    {
        m_cut.m_text.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        m_cut.m_text.Apply();
    }
}
