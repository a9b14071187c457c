/// <summary>
/// 语音识别结果处理
/// </summary>
public interface HandelVoiceInterface
{
    void StartHandel(string message);
}
