/// <summary>
/// AR界面状态
/// </summary>
public class ARGUIManarge
{
    /// <summary>
    /// 是否结束问答
    /// </summary>
    public static bool isEndQA;

    /// <summary>
    /// 是否前置摄像头（使用后置摄像头）
    /// </summary>
    public static bool isCmaera_Front()
    {
        return false;
    }
}
