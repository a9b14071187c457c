/*
 * Links a Vuforia image target to the MainManarge on its GameObject. Start registers for tracking
 * changes and gives MainManarge the target's name, its printed size, a ModelManarge and a screen
 * grabber. The tracking callback then depends on m_main being set. Detected, tracked or
 * extended-tracked states start the game and tell the model controller, but only when its object
 * is active; every other state calls MissingGame. ChangeModelSize animates all models to a size
 * relative to the target's, then calls CanChange.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vuforia;

/// <summary>
/// 图片识别事件：识别到图片开始游戏，丢失图片隐藏模型
/// </summary>
public class ImageEvent : MonoBehaviour, ITrackableEventHandler
{
    /// <summary>
    /// 图片上模型的控制器
    /// </summary>
    public ControlInterface m_change;

    private MainManarge m_main;

    /// <summary>
    /// 模型原始大小
    /// </summary>
    private Dictionary<GameObject, Vector3> m_scales = new Dictionary<GameObject, Vector3>();

    void Start()
    {
        TrackableBehaviour trackable = GetComponent<TrackableBehaviour>();
        trackable.RegisterTrackableEventHandler(this);

        m_main = GetComponent<MainManarge>();
        m_main.setTargetName(trackable.TrackableName);
        m_main.InitModelManarge<ModelManarge>(m_main);
        m_main.setImageTargetSize(GetComponent<ImageTargetBehaviour>().GetSize());
        m_main.m_ImageIn = new GetImageInterface(GetComponent<ImageCutManarge>());
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            m_main.StartGame();
            //模型显示时才响应
            MonoBehaviour control = m_change as MonoBehaviour;
            if (control && control.gameObject.activeInHierarchy)
            {
                m_change.ChangeImageFindEvent();
            }
        }
        else
        {
            m_main.MissingGame();
        }
    }

    /// <summary>
    /// 按图片大小缩放模型（MainManarge发送）
    /// </summary>
    public void ChangeModelSize(Vector2 size)
    {
        // Example: a size.x of 105 against a target width of 210 gives 0.5, so each model goes to
        // half its original scale.
        StartCoroutine(ScaleModels(size.x / m_main.getImageTargetSize().x));
    }

    /// <summary>
    /// 0.5秒内缩放到原始大小的scale倍，完成后才能再次改变
    /// </summary>
    IEnumerator ScaleModels(float scale)
    {
        // The first time an object is seen, its current scale becomes its original. Later calls
        // reuse the stored original, so resizes do not compound: first 0.5, then 2, gives twice
        // the original, not once. Objects no longer returned are dropped, because m_scales is
        // replaced.
        Dictionary<GameObject, Vector3> scales = new Dictionary<GameObject, Vector3>();
        Dictionary<GameObject, Vector3> starts = new Dictionary<GameObject, Vector3>();
        foreach (GameObject obj in m_main.function_Model.GetAllGameObject())
        {
            Vector3 original;
            if (!m_scales.TryGetValue(obj, out original))
            {
                original = obj.transform.localScale;
            }
            scales[obj] = original;
            starts[obj] = obj.transform.localScale;
        }
        m_scales = scales;
        for (float t = 0; t < 1f; )
        {
            // Unscaled time makes the half second ignore Time.timeScale. Clamping t makes the last
            // step land exactly on the target; at 60 fps it takes about 30 frames.
            t = Mathf.Min(1f, t + Time.unscaledDeltaTime / 0.5f);
            foreach (GameObject obj in starts.Keys)
            {
                // Objects destroyed during the animation test false and are skipped.
                if (obj)
                {
                    obj.transform.localScale = Vector3.Lerp(starts[obj], scales[obj] * scale, t);
                }
            }
            yield return null;
        }
        m_main.CanChange();
    }
}
