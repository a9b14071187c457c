/*
 * Manages the model objects tied to one image target: it loads the prefabs listed for TargetName,
 * keeps them in one list, shows or hides them, plays their audio on the shared camera's
 * AudioSource, swaps their textures for a captured image and drives particle effects. MainManarge
 * creates it through InitModelManarge, so m_MainManarge and TargetName must be set before
 * LoadAllPrefabs, AddSoundsAndAnimate or the texture methods run, since those read
 * m_MainManarge.cam, its transform and the target name. Only the name-matched texture swap fills
 * ChangeRenderer, and the later unmatched swap works from that list. Every data query passes its
 * text values through EscapeSql first.
 */
using UnityEngine;
using System.Collections.Generic;
using ALSARIX.Model;

using ALSARIX.BLL;

/// <summary>
/// 模型管理类，用以给模型赋值
/// </summary>
public class ModelManarge
{
    /// <summary>
    /// 所关联的图片名称
    /// </summary>
    public string TargetName = string.Empty;

    /// <summary>
    /// 图片所有关联资料
    /// </summary>
    public List<ALSARIX.Model.TargetWithChartlet> allImageInfo;

    /// <summary>
    /// Holds the instances created by LoadAllPrefabs or handed in through AddChild. ModelINScreen,
    /// ModelLeaveScreen, the texture swaps and RemoveAllPrefabs all walk this list, and
    /// GetAllGameObject returns the list itself rather than a copy.
    /// </summary>
    private List<GameObject> allChildren = new List<GameObject>();

    /// <summary>
    /// 管理主类
    /// </summary>
    public MainManarge m_MainManarge;
    /// <summary>
    /// 需要用来改变色彩的模型
    /// </summary>
    public List<Renderer> ChangeRenderer = new List<Renderer>();
    void Update()
    {
    }
    /// <summary>
    /// 获取所有模型数据
    /// </summary>
    /// <returns></returns>
    public List<GameObject> GetAllGameObject()
    {
        return allChildren;
    }
    /// <summary>
    /// 添加一个关联的模型物体
    /// </summary>
    /// <param name="prototype"></param>
    public void AddChild(GameObject prototype)
    {
        allChildren.Add(prototype);
    }
    /// <summary>
    /// 清除所有模型
    /// </summary>
    public void RemoveAllPrefabs()
    {
        // Does nothing on an empty list, so ChangeRenderer is only cleared when there were models
        // to destroy.
        if (allChildren != null && allChildren.Count > 0)
        {
            foreach (GameObject obj in allChildren)
            {
                GameObject.Destroy(obj);
            }
            allChildren.Clear();
            ChangeRenderer.Clear();
            // Asks Unity to unload assets that nothing references any more, after this class has
            // dropped its lists of instances and renderers.
            Resources.UnloadUnusedAssets();
        }
    }
    #region
    /// <summary>
    /// 检测到AR目标后，播放相应模型
    /// </summary>
    public virtual void ModelINScreen()
    {
        if (allChildren != null)
        {
            foreach (GameObject obj in allChildren)
            {
                obj.SetActive(true);
            }
        }
        // Audio is refreshed on every appearance. If the clip on the camera already has the name
        // in PrefabAudio, it is neither reloaded nor started again, even when ModelLeaveScreen
        // stopped it earlier.
        AddSoundsAndAnimate();
    }

    /// <summary>
    /// AR目标离开屏幕，模型不显示(可用作定义取消模型展示方法)
    /// </summary>
    public virtual void ModelLeaveScreen()
    {
        if (allChildren != null)
        {
            foreach (GameObject obj in allChildren)
            {
                obj.SetActive(false);
            }
        }
        // The AudioSource lives on the shared camera, not on the models, so hiding the models
        // alone would leave the clip playing. One is added if absent, so the stop check below
        // always has a component.
        AudioSource sound = m_MainManarge.cam.GetComponent<AudioSource>();
        if (sound == null)
        {
            sound = m_MainManarge.cam.AddComponent<AudioSource>();
        }
        if (sound != null)
        {
            if (sound.isPlaying)
            {
                sound.Stop();
            }
        }
    }
   
    /// <summary>
    /// 从文件中加载所有模型
    /// </summary>
    /// <returns></returns>
    public virtual bool LoadAllPrefabs()
    {
        ALSARIX.BLL.ScenePrefab bll = new ALSARIX.BLL.ScenePrefab();
        // Builds a filter of the form TargetName='...' with its quotes doubled. With no matching
        // rows the loop is skipped.
        List<ALSARIX.Model.ScenePrefab> prefabModel = bll.GetModelList("TargetName='" + EscapeSql(TargetName) + "'");       //获取所有相关模型信息
        foreach (ALSARIX.Model.ScenePrefab model in prefabModel)
        {
            // Prefabs are loaded by their PrefabUrl path under a Resources folder. A row whose
            // prefab cannot be loaded is skipped without error.
            GameObject prefab = Resources.Load(model.PrefabUrl) as GameObject;       //加载模型
            if (prefab)
            {
                GameObject temp = GameObject.Instantiate<GameObject>(prefab);       //生成临时模型
                temp.name = model.PrefabName;
                // Setting the parent keeps the world pose, so the prefab's own local position,
                // rotation and scale are copied afterwards to place the model relative to the
                // tracked target.
                temp.transform.parent = m_MainManarge.transform;
                temp.transform.localPosition = prefab.transform.localPosition;
                temp.transform.localRotation = prefab.transform.localRotation;
                temp.transform.localScale= prefab.transform.localScale;
                prefab = null;
                // Audio is set up once per loaded prefab, before the instance is added to the
                // list.
                AddSoundsAndAnimate();
                allChildren.Add(temp);      //添加模型于子集
            }
        }
        // Returns true whether or not any prefab loaded.
        return true;
    }

    /// <summary>
    /// 添加声音
    /// </summary>
    public void AddSoundsAndAnimate()
    {
        ALSARIX.BLL.ScenePrefab bll = new ALSARIX.BLL.ScenePrefab();
        // Reads the same ScenePrefab rows as LoadAllPrefabs. Each row's audio settings are applied
        // in turn to the one AudioSource on the shared camera, so with several rows carrying
        // different clips, the last differing one ends up playing.
        List<ALSARIX.Model.ScenePrefab> prefabModel = bll.GetModelList("TargetName='" + EscapeSql(TargetName) + "'");       //获取声音信息
        foreach (ALSARIX.Model.ScenePrefab model in prefabModel)
        {
            AudioSource sound = m_MainManarge.cam.GetComponent<AudioSource>();
            if (sound == null)
            {
                sound = m_MainManarge.cam.AddComponent<AudioSource>();
            }
            // A null PrefabAudio leaves the current sound untouched. An empty string stops a
            // playing sound in the else branch.
            if (model.PrefabAudio != null && model.PrefabAudio != string.Empty)
            {
                // The clip is only reloaded when none is set or its name differs from PrefabAudio.
                // A matching clip is left as it is, playing or not.
                if (sound.clip==null||model.PrefabAudio != sound.clip.name)
                {
                    AudioClip au = Resources.Load(model.PrefabAudio) as AudioClip;
                    if(au==null)
                    {
                        Debug.Log("Has No Audio!!!!!!!!!!!!");
                    }
                    else
                    {
                        sound.clip = au;
                        if (model.AudioIsLoop == 1)
                        {
                            sound.loop = true;
                        }
                        else
                        {
                            sound.loop = false;
                        }
                        // Each started clip gets a source volume of 0.3, and the global listener
                        // volume is forced to 1, overriding any earlier listener setting.
                        sound.volume = 0.3F;
                        AudioListener.volume = 1.0f;
                        sound.Play();
                    }
                }
            }
            else if (model.PrefabAudio == string.Empty && sound != null && sound.isPlaying)
            {
                sound.Stop();
            }
        }
    }
    /// <summary>
    /// 获取图片所有关联资料
    /// </summary>
    public void GetAllInfo()
    {
        ALSARIX.BLL.TargetWithChartlet bll = new ALSARIX.BLL.TargetWithChartlet();
        // Replaces allImageInfo with the rows for the current TargetName. Both texture swaps loop
        // over this list, so it must be loaded before them, which both ChangeallText overloads do.
        allImageInfo = bll.GetModelList("TargetName='" + EscapeSql(TargetName) + "'");
    }

    /// <summary>
    /// 改变材质，将指定模型上面的材质改为相机上的图片
    /// </summary>
    /// <param name="rens">改变模型</param>
    /// <param name="mTargetImage">目标图片贴图</param>
    public void ChangeRendererText(Renderer[] rens, Texture2D mTargetImage)
    {
        // For each renderer, every material slot among _MainTex, _BumpMap, _Cube, _FrontTex and
        // _BackTex whose current texture name equals some ChartletName is replaced by
        // mTargetImage. For example, a material whose _MainTex is named like a ChartletName row
        // gets the captured image there, while its other slots keep their textures unless they
        // match too.
        foreach (Renderer r in rens)
        {
            bool hasChange = false;
            foreach (ALSARIX.Model.TargetWithChartlet info in allImageInfo)
            {
                if (r.GetComponent<Renderer>().materials.Length > 0)
                {
                    // Renderer.materials hands back this renderer's own material instances, so the
                    // swap does not touch other renderers that share the source material.
                    foreach (Material mat in r.GetComponent<Renderer>().materials)
                    {
                        if (mat.GetTexture(("_MainTex")) != null)
                        {
                            if (mat.GetTexture("_MainTex").name == info.ChartletName)
                            {
                                mat.SetTexture("_MainTex", mTargetImage);
                                hasChange = true;
                            }
                        }

                        if (mat.GetTexture(("_BumpMap")) != null)
                        {
                            if (mat.GetTexture("_BumpMap").name == info.ChartletName)
                            {
                                mat.SetTexture("_BumpMap", mTargetImage);
                                hasChange = true;
                            }
                        }
                        if (mat.GetTexture(("_Cube")) != null)
                        {
                            if (mat.GetTexture("_Cube").name == info.ChartletName)
                            {
                                mat.SetTexture("_Cube", mTargetImage);
                                hasChange = true;
                            }
                        }
                        if (mat.GetTexture(("_FrontTex")) != null)
                        {
                            if (mat.GetTexture("_FrontTex").name == info.ChartletName)
                            {
                                mat.SetTexture("_FrontTex", mTargetImage);
                                hasChange = true;
                            }
                        }
                        if (mat.GetTexture(("_BackTex")) != null)
                        {
                            if (mat.GetTexture("_BackTex").name == info.ChartletName)
                            {
                                mat.SetTexture("_BackTex", mTargetImage);
                                hasChange = true;
                            }
                        }
                    }
                }
            }
            // Only renderers that had at least one slot replaced are recorded, each once, for the
            // name-free swap in the other overload.
            if (hasChange && !ChangeRenderer.Contains(r))
            {
                ChangeRenderer.Add(r);
            }
        }
    }
    /// <summary>
    /// Swaps a new image onto the renderers recorded by the name-matched overload, replacing every
    /// non-null slot of the five without checking names. After the first swap those slots hold an
    /// image whose name need not match any ChartletName. The info loop only gates the work: with an
    /// empty allImageInfo nothing changes, and with several rows the same assignments repeat.
    /// </summary>
    public void ChangeRendererText(Texture2D mTargetImage)
    {
        foreach (Renderer r in ChangeRenderer)
        {
            foreach (ALSARIX.Model.TargetWithChartlet info in allImageInfo)
            {
                if (r.GetComponent<Renderer>().materials.Length > 0)
                {
                    foreach (Material mat in r.GetComponent<Renderer>().materials)
                    {
                        if (mat.GetTexture(("_MainTex")) != null)
                        {
                            mat.SetTexture("_MainTex", mTargetImage);
                        }

                        if (mat.GetTexture(("_BumpMap")) != null)
                        {
                            mat.SetTexture("_BumpMap", mTargetImage);
                        }
                        if (mat.GetTexture(("_Cube")) != null)
                        {
                            mat.SetTexture("_Cube", mTargetImage);
                        }
                        if (mat.GetTexture(("_FrontTex")) != null)
                        {
                            mat.SetTexture("_FrontTex", mTargetImage);
                        }
                        if (mat.GetTexture(("_BackTex")) != null)
                        {
                            mat.SetTexture("_BackTex", mTargetImage);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 修改场景内所有模型色彩（色彩与色彩符合切换）
    /// </summary>
    public void ChangeallText()
    {
        // Refreshes allImageInfo, then runs the name-matched swap with the captured target image
        // on every renderer under each model, which also fills ChangeRenderer.
        GetAllInfo();
        if (allChildren != null)
        {
            foreach (GameObject obj in allChildren)
            {
                ChangeRendererText(obj.GetComponentsInChildren<Renderer>(),m_MainManarge.TargetImage());
            }
        }
    }
    /// <summary>
    /// Refreshes allImageInfo and applies mTargetImage to the recorded renderers. The inner call
    /// does not depend on obj, so the outcome is the same for one model or many, and nothing is
    /// applied when allChildren is empty.
    /// </summary>
    public void ChangeallText(Texture2D mTargetImage)
    {
        GetAllInfo();
        if (allChildren != null)
        {
            foreach (GameObject obj in allChildren)
            {
                ChangeRendererText(mTargetImage);
            }
        }
    }
    #endregion
    /// <summary>
    /// 隐藏模型和碰撞体
    /// </summary>
    /// <param name="obj"></param>
    public static void HideObject(GameObject obj)
    {
        // Including inactive children means renderers and colliders on disabled sub-objects are
        // switched off too, so they stay hidden if those objects are activated later.
        Renderer[] renders = obj.GetComponentsInChildren<Renderer>(true);           //渲染
        Collider[] cols = obj.GetComponentsInChildren<Collider>(true);              //碰撞
        foreach (Renderer ren in renders)
        {
            ren.enabled = false;
        }
        foreach (Collider col in cols)
        {
            col.enabled = false;
        }
    }

    /// <summary>
    /// 展示模型和碰撞体
    /// </summary>
    /// <param name="obj"></param>
    public static void ShowObject(GameObject obj)
    {
        Renderer[] renders = obj.GetComponentsInChildren<Renderer>(true);
        Collider[] cols = obj.GetComponentsInChildren<Collider>(true);
        foreach (Renderer ren in renders)
        {
            ren.enabled = true;
        }
        foreach (Collider col in cols)
        {
            col.enabled = true;
        }
    }
    /// <summary>
    /// Reports the enabled flag of the first renderer found among active children only, ignoring
    /// the rest. An object with no such renderer counts as hidden.
    /// </summary>
    public static bool isGameObjectShow(GameObject obj)
    {
        foreach (Component rend in obj.GetComponentsInChildren<Renderer>())
        {
            return rend.GetComponent<Renderer>().enabled;
        }
        return false;
    }

    /// <summary>
    /// 播放隐藏所有物体上的特效
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="isPlaying"></param>
    public static void PlayAllEffect(GameObject obj, bool isPlaying)
    {
        // Uses the default clip of the Animation on obj itself as the animation key for the effect
        // lookup.
        PlayAllEffect(obj, isPlaying, obj.GetComponent<Animation>().clip.name);
    }

    public static void PlayAllEffect(GameObject obj,bool isPlaying,string objAnimateName)
    {
        string modelName = obj.name;
        Debug.Log("模型"+ modelName+"动作"+ objAnimateName);
        ALSARIX.BLL.SpecialEffects bll = new ALSARIX.BLL.SpecialEffects();
        // Effect rows are keyed by the object's name and the animation name. Particle systems are
        // gathered from active children only.
        List<ALSARIX.Model.SpecialEffects> effects = bll.GetModelList("ModelName='" + EscapeSql(modelName) + "' and AnimationName='" + EscapeSql(objAnimateName) + "'");       //获取特效信息
        Component[] childs = obj.GetComponentsInChildren<ParticleSystem>();

        if (isPlaying)
        {
            // With rows present, rows named All are applied to every particle system first and
            // named rows afterwards, so a named row overrides All for its system. For example, an
            // All row with IsPlay 1, IsLoop 0 and DelayTime 0.5 plays every system once after half
            // a second, and a later row for a system named Smoke with IsPlay 0 then stops just
            // that one.
            if (effects.Count >= 1)
            {
                foreach (ALSARIX.Model.SpecialEffects info in effects)
                {
                    if (info.EffectName == "All")
                    {
                        int i = 0;
                        foreach (Component c in childs)
                        {
                            i++;
                            ParticleSystem p = (ParticleSystem)c;
                            if (info.IsPlay == 0)
                            {
                                p.Stop();
                                Debug.Log("停止"+i);
                            }
                            else
                            {
                                if (info.IsLoop == 1)
                                {
                                    p.loop = true;
                                }
                                else
                                {
                                    p.loop = false;
                                }
                                p.startDelay = (float)info.DelayTime;
                                p.Play();
                                Debug.Log("播放" + i);
                            }
                        }
                    }
                }
                foreach (ALSARIX.Model.SpecialEffects info in effects)
                {
                    if (info.EffectName != "All")
                    {
                        foreach (Component c in childs)
                        {
                            ParticleSystem p = (ParticleSystem)c;
                            if (info.EffectName == p.name)
                            {
                                if (info.IsPlay == 0)
                                {
                                    p.Stop();
                                    Debug.Log("停止" + p.name);
                                }
                                else
                                {
                                    if (info.IsLoop == 1)
                                    {
                                        p.loop = true;
                                    }
                                    else
                                    {
                                        p.loop = false;
                                    }
                                    p.startDelay = (float)info.DelayTime;
                                    p.Play();
                                    Debug.Log("播放" + p.name);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // With no rows for this model and animation, every system simply plays with its
                // current settings.
                foreach (Component c in childs)
                {
                    ParticleSystem p = (ParticleSystem)c;
                    p.Play();
                }
            }
        }
        else
        {
            // Hiding pauses rather than stops, so the particles keep their state until they are
            // played again.
            foreach (Component c in childs)
            {
                ParticleSystem p = (ParticleSystem)c;
                p.Pause();
            }
        }
    }

    /// <summary>
    /// 转义查询条件中的单引号
    /// </summary>
    private static string EscapeSql(string value)
    {
        // Doubles each single quote so the value can sit inside quotes in a filter string, e.g.
        // a'b becomes a''b. Null becomes an empty string.
        return value == null ? string.Empty : value.Replace("'", "''");
    }
}
