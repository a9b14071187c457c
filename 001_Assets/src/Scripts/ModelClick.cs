/*
 * Base class for tappable models. On a press, Update raycasts from the main camera, and when the
 * hit collider is this object or one of its children it starts the subclass's ChangAnimation.
 * misPlaying is never set here, so blocking repeat taps is left to subclasses.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 可点击模型：点击模型播放动画
/// </summary>
public abstract class ModelClick : MonoBehaviour
{
    protected bool misPlaying;

    public abstract IEnumerator ChangAnimation();

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0) && !misPlaying)
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.transform.IsChildOf(transform))
            {
                StartCoroutine(ChangAnimation());
            }
        }
    }

    /// <summary>
    /// 等待动画播放结束（物体隐藏时动画不再播放）
    /// </summary>
    protected IEnumerator AnimationJustStop(Animation anim, string name)
    {
        // The wait also ends once the Animation is destroyed or its object becomes inactive.
        while (anim && anim.gameObject.activeInHierarchy && anim.IsPlaying(name))
        {
            yield return null;
        }
    }
}
