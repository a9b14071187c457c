/*
 * Stores the handler given to StartREC and asks the host app to listen, naming this GameObject and
 * OnSpeechResult as the callback. Results go to the latest handler.
 */
using UnityEngine;

/// <summary>
/// 语音识别：请宿主App听写，识别结果交给处理者
/// </summary>
public class SpeechRecognitionManager : MonoBehaviour
{
    private HandelVoiceInterface m_handel;

    public void StartREC(HandelVoiceInterface handel)
    {
        m_handel = handel;
        NativeApp.Shell.StartListening(gameObject.name, "OnSpeechResult");
    }

    /// <summary>
    /// 宿主App回传的识别结果
    /// </summary>
    public void OnSpeechResult(string words)
    {
        // Results that arrive before any StartREC call are dropped.
        if (m_handel != null)
        {
            m_handel.StartHandel(words);
        }
    }
}
