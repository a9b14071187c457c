/*
 * Routes the Unity side's platform requests to the host app. Every override and static helper here
 * makes exactly one call into Shell and returns its result unchanged, with no state or checks of
 * its own. The overrides fill in the base platform manager's message box, database folder,
 * activation image, activation status and activation page. The static helpers start analytics and
 * sharing, show a toast, open the community page, and stop or cancel speech recognition.
 */
using NativeApp;

/// <summary>
/// 平台接口实现：交给宿主App
/// </summary>
public class InterfaceManager : UnityToAndroidandIOSManager
{
    public override void ShowBox(string title, string message, string objectName, string function)
    {
        Shell.ShowBox(title, message, objectName, function);
    }

    public override string GetDBPath()
    {
        return Shell.DatabaseFolder();
    }

    public override string getActivationImage()
    {
        return Shell.ActivatedPages();
    }

    public override bool getActivationDetection()
    {
        return Shell.IsActivated();
    }

    /// <summary>
    /// 打开激活页面
    /// </summary>
    public override void ActivationDetection()
    {
        Shell.OpenActivationPage();
    }

    /// <summary>
    /// 初始化统计
    /// </summary>
    public static void InitYouMeng()
    {
        Shell.InitAnalytics();
    }

    /// <summary>
    /// 初始化分享
    /// </summary>
    public static void InitWeiXB()
    {
        Shell.InitShare();
    }

    /// <summary>
    /// 提示文字
    /// </summary>
    public static void ShowBoxLabel(string text)
    {
        Shell.ShowToast(text);
    }

    /// <summary>
    /// 打开社区页面
    /// </summary>
    public static void OpenViodeCom()
    {
        Shell.OpenCommunity();
    }

    /// <summary>
    /// 取消语音识别
    /// </summary>
    public static void CancelREC()
    {
        Shell.CancelListening();
    }

    /// <summary>
    /// 停止录音，等待识别结果
    /// </summary>
    public static void StopRecognition()
    {
        Shell.StopListening();
    }
}
