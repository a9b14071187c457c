/*
 * Loads the saved language in Start and shows a localized dialog built from a comma-separated list
 * of tip ids.
 */
using UnityEngine;

public class UnityLanguageManager : MonoBehaviour {

    // Use this for initialization
    void Start () {
        LanguageManager.InitLanguage();
    }

    /// <summary>
    /// 根据逗号分隔的提示id显示对话框
    /// 1个: 内容；2个: 标题,内容；4个: 标题,内容,回调对象,回调方法
    /// </summary>
    /// <param name="m_message"></param>
    public void UnityshowBox(string m_message)
    {
        // Ids are looked up exactly as split, with no trimming. Any count other than 1, 2 or 4
        // leaves every field empty and still calls ShowBox. In the 4-part form, the object name
        // and callback are passed through without localization.
        string[] strs = m_message.Split(',');
        string title = string.Empty;
        string message = string.Empty;
        string objName = string.Empty;
        string callBack = string.Empty;

        if (strs.Length == 1)
        {
            message = LanguageManager.GetTipsText(strs[0], LanguageManager.m_Nowlanguage);
        }
        else if (strs.Length == 2)
        {
            title = LanguageManager.GetTipsText(strs[0], LanguageManager.m_Nowlanguage);
            message = LanguageManager.GetTipsText(strs[1], LanguageManager.m_Nowlanguage);
        }
        else if (strs.Length == 4)
        {
            title = LanguageManager.GetTipsText(strs[0], LanguageManager.m_Nowlanguage);
            message = LanguageManager.GetTipsText(strs[1], LanguageManager.m_Nowlanguage);
            objName = strs[2];
            callBack = strs[3];
        }

        IOSManager.ShowBox(title, message, objName, callBack);
    }
}
