using UnityEngine;
/// <summary>
/// Static entry point for platform calls; every method forwards to m_InterfaceManager, so that
/// field must be assigned before the first call or a NullReferenceException is thrown.
/// </summary>
public class IOSManager
{
    /// <summary>
    /// Null until a platform implementation is assigned; nothing here assigns it.
    /// </summary>
    public static UnityToAndroidandIOSManager m_InterfaceManager=null;

    public static bool m_isUIShow = true;       //是否显示UI界面

    #region IOS/安卓统一方法
    /// <summary>
    /// UI是否显示
    /// </summary>
    public static bool isCanShowUI()
    {
        return m_isUIShow;
    }
    /// <summary>
    /// 弹窗方法
    /// </summary>
    /// <param name="title"></param>
    /// <param name="message"></param>
    /// <param name="objectName"></param>
    /// <param name="function"></param>
    public static void ShowBox(string title, string message, string objectName, string function)
    {
        // objectName and function name the object and method that receive the dialog result, as
        // with "ARCamera" and "startActivation".
        m_InterfaceManager.ShowBox(title,message,objectName,function);
    }
    /// <summary>
    /// 获取数据库地址
    /// </summary>
    /// <returns></returns>
    public static string GetDBPath()
    {
        return m_InterfaceManager.GetDBPath();
     }
    /// <summary>
    /// 激活图片
    /// </summary>
    /// <returns></returns>
    public static string getActivationImage()
    {
        return m_InterfaceManager.getActivationImage();
    }
    /// <summary>
    /// 检测激活
    /// </summary>
    /// <returns></returns>
    public static bool getActivationDetection()
    {
        return m_InterfaceManager.getActivationDetection();
    }
    /// <summary>
    /// 详细检测状态
    /// </summary>
    public static void ActivationDetection()
    {
        m_InterfaceManager.ActivationDetection();
    }

    #endregion
}
/// <summary>
/// 判断平台接口调用
/// </summary>
public abstract class UnityToAndroidandIOSManager
{
    /// <summary>
    /// 弹窗方法
    /// </summary>
    /// <param name="title"></param>
    /// <param name="message"></param>
    /// <param name="objectName"></param>
    /// <param name="function"></param>
    public abstract void ShowBox(string title, string message, string objectName, string function);

    /// <summary>
    /// 获取数据库地址
    /// </summary>
    /// <returns></returns>
    public abstract string GetDBPath();

    /// <summary>
    /// 获取激活图
    /// </summary>
    /// <returns></returns>
    public abstract string getActivationImage();

    /// <summary>
    /// 获取激活状态
    /// </summary>
    /// <returns></returns>
    public abstract bool getActivationDetection();

    public abstract void ActivationDetection();
}
