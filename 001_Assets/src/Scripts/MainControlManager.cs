/*
 * Tracks active AR targets across the scene in three static dictionaries keyed by target image
 * name, captures the screen to a PNG, and decides whether a target image is unlocked. ChangeTarget
 * fills m_NowTagert, AddTarget and RemoveTarget maintain m_NowTagertINScreen, and AddShowTarget
 * and RemoveShowTarget maintain m_NowTagertShow. Removing a shown target, or calling reSetAll,
 * makes every in-screen target run CheckAndInit again. Start creates the dictionaries and reads
 * the activation state from IOSManager, caching the unlocked image names in AllActivationImage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

/// <summary>
/// 控制器，通过MaxINScreenNum数量  来调控一个扫描需要识别多少个图片
/// </summary>

public class MainControlManager : MonoBehaviour {

    /// <summary>
    /// Static, so setMaxINScreenNum on any instance changes the value for every reader.
    /// </summary>
    public static int MaxINScreenNum = 1;
    /// <summary>
    /// 设置屏幕扫描进来的模型数
    /// </summary>
    /// <param name="num"></param>
    public void setMaxINScreenNum(int num)
    {
        MaxINScreenNum = num;
    }

    /// <summary>
    /// 获得屏幕扫描进来的模型数
    /// </summary>
    /// <returns></returns>
    public int getMaxINScreenNum()
    {
        return MaxINScreenNum;
    }

    /// <summary>
    /// 当前显示的模型的名字
    /// </summary>
    public static Dictionary<string, MainManarge> m_NowTagert;


    /// <summary>
    /// 现在在屏幕中出现过的模型的名字
    /// </summary>
    public static Dictionary<string, MainManarge> m_NowTagertINScreen;

    /// <summary>
    /// 正在显示的
    /// </summary>
    public static Dictionary<string, MainManarge> m_NowTagertShow;

    private Texture2D cutText;

    public bool hasSaved;

    /// <summary>
    /// 是否已经注册了
    /// </summary>
    private bool isActivation;

    private List<string> AllActivationImage;

    public bool isOpenActivation;

    /// <summary>
    /// 是否为Unity自动的截图
    /// </summary>
    private bool isUnityScreenshot;
    /// <summary>
    /// 是否色彩开关开启
    /// </summary>
    public static bool isCorlorControl = true;

    /// <summary>
    /// Found and hidden in Start.
    /// </summary>
    public static GameObject m_ScanningArea;

    /// <summary>
    /// 隐藏模式-1--正常0，后台检测1， 放大状态2
    /// </summary>
    public static int isMagnifying;

    /// <summary>
    /// 色彩模式--1--正常0，后台检测1
    /// </summary>
    public static int isColorMode = -1;

	void Start ()
    {
	    
        // Start replaces the dictionaries, so entries that static helpers added lazily before it
        // ran are discarded. After reStartARCamera reloads the scene, they start empty again.
        m_NowTagert = new Dictionary<string, MainManarge>();

        m_NowTagertINScreen = new Dictionary<string, MainManarge>();

        m_NowTagertShow = new Dictionary<string, MainManarge>();

        m_ScanningArea = GameObject.Find("ScanningArea");

        // GameObject.Find only returns active objects, so ScanningArea must be active when the
        // scene loads.
        m_ScanningArea.SetActive(false);

        isActivation = IOSManager.getActivationDetection();

        FreshActivationImage();

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 获得摄像机所显示的内容--现阶段为所有内容
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetNowCameraImage()
    {
        if(cutText)
        {
            DestroyImmediate(cutText, true);
        }
            HideUI();

            // The iPhone path asks Unity to write a screenshot file and waits 0.1 s. Every other
            // path waits for the end of the frame, so ReadPixels copies a fully rendered frame
            // from the screen. The UI flag is cleared before either path and restored after it.
            if (Application.platform == RuntimePlatform.IPhonePlayer && isUnityScreenshot)
            {
                Application.CaptureScreenshot("lanretiaTest.png");
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                cutText = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
                yield return new WaitForEndOfFrame();
                cutText.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
                cutText.Apply();
            }
            ShowUI();
    }

    /// <summary>
    /// 存储手机摄像头内容
    /// </summary>
    /// <returns></returns>
    public IEnumerator SaveNowCameraImageToLocal()
    {

        // StartCoroutine runs GetNowCameraImage up to its first yield and then returns here, so
        // the capture finishes later.
        StartCoroutine(GetNowCameraImage());

        if (Application.platform == RuntimePlatform.IPhonePlayer && isUnityScreenshot)
        {
            cutText = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
            byte[] bt = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/lanretiaTest.png");
            cutText.LoadImage(bt);
        }

        // hasSaved is false while the image is being written and true once the file exists, so
        // other code can poll it.
        hasSaved = false;

        // Yielding waits until the next frame, when the end-of-frame ReadPixels in
        // GetNowCameraImage has already run, so cutText holds the capture before it is encoded.
        yield return cutText;
        if (Application.platform == RuntimePlatform.IPhonePlayer && isUnityScreenshot)
        {
            DBInitialize.CopyDB(Application.persistentDataPath + "/lanretiaTest.png", IOSManager.GetDBPath() + "/lanretiaTest.png", true);
        }else
        {
            byte[] bt = cutText.EncodeToPNG();

            File.WriteAllBytes(IOSManager.GetDBPath() + "/lanretiaTest.png", bt);
        }

        hasSaved = true;

        
    }

    /// <summary>
    /// 更换模型
    /// </summary>
    /// <param name="mTagert"></param>
    public static bool ChangeTarget(MainManarge mTagert,bool isHideOters)
    {
        if (m_NowTagert == null)
        {
            m_NowTagert = new Dictionary<string, MainManarge>();
        }

        // Returns true and changes nothing when the name is already registered. Otherwise, when
        // isHideOters is set, it calls MissingGame on every existing entry, which stays
        // registered; it then adds the new target and returns false.
        if (m_NowTagert.ContainsKey(mTagert.m_TargetImageName))
        {
            return true;
        }
        else
        {
            if (isHideOters)
            {
                foreach (var item in m_NowTagert)
                {
                        item.Value.MissingGame();
                }
            }
            m_NowTagert.Add(mTagert.m_TargetImageName, mTagert);

            return false;
        }
    }

    /// <summary>
    /// 当前屏幕上显示的模型数
    /// </summary>
    /// <param name="mTagert"></param>
    public static void AddTarget(MainManarge mTagert)
    {
        if (m_NowTagertINScreen == null)
        {
            m_NowTagertINScreen = new Dictionary<string, MainManarge>();
        }

        // Duplicate names are ignored, so the first instance registered under a name is kept.
        if (!m_NowTagertINScreen.ContainsKey(mTagert.m_TargetImageName))
        {
            m_NowTagertINScreen.Add(mTagert.m_TargetImageName, mTagert);
        }
    }

    /// <summary>
    /// 当前展看模型
    /// </summary>
    /// <param name="mTagert"></param>
    public static void AddShowTarget(MainManarge mTagert)
    {
        if (m_NowTagertShow == null)
        {
            m_NowTagertShow = new Dictionary<string, MainManarge>();
        }

        if (!m_NowTagertShow.ContainsKey(mTagert.m_TargetImageName))
        {
            m_NowTagertShow.Add(mTagert.m_TargetImageName, mTagert);
        }
    }

    /// <summary>
    /// 移除当前展示模型
    /// </summary>
    /// <param name="mTagert"></param>
    public static void RemoveShowTarget(MainManarge mTagert)
    {
        if (m_NowTagertShow == null || mTagert.m_TargetImageName==null)
        {
            return;
        }
        if (m_NowTagertShow.ContainsKey(mTagert.m_TargetImageName))
        {
            m_NowTagertShow.Remove(mTagert.m_TargetImageName);
        }

        // Every target in m_NowTagertINScreen gets CheckAndInit, even when the name was not in the
        // shown set.
        foreach (var item in m_NowTagertINScreen)
        {

            item.Value.CheckAndInit();
        }
    }

    /// <summary>
    /// 移除模型
    /// </summary>
    /// <param name="mTagert"></param>
    public static void RemoveTarget(MainManarge mTagert)
    {

        if (m_NowTagertINScreen == null || mTagert.m_TargetImageName==null)
        {
            return;
        }

        if (m_NowTagertINScreen.ContainsKey(mTagert.m_TargetImageName))
        {
            m_NowTagertINScreen.Remove(mTagert.m_TargetImageName);
        }

        // Also removes the target from the shown set and triggers the CheckAndInit pass;
        // m_NowTagert is left as it is.
        RemoveShowTarget(mTagert);
        
    }

    /// <summary>
    /// 判断某一模型是否在屏幕里
    /// </summary>
    /// <param name="mTagert"></param>
    /// <returns></returns>
    public static bool ISTargetINScreen(string mTagert)
    {
        if (m_NowTagertINScreen.ContainsKey(mTagert))
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// 获得当前在展示的模型数量
    /// </summary>
    /// <returns></returns>
    public static int TargetINScreenCount()
    {
        // Counts the shown set, m_NowTagertShow, not m_NowTagertINScreen.
        if (m_NowTagertShow == null)
        {
            m_NowTagertShow = new Dictionary<string, MainManarge>();
        }
        return m_NowTagertShow.Count;
    }

    /// <summary>
    /// 重置显示模型
    /// </summary>
    public static void reSetAll()
    {
        // Stops any audio on ARCamera, adding an AudioSource first if there is none.
        AudioSource mudio = GameObject.Find("ARCamera").GetComponent<AudioSource>();
        if(mudio==null)
        {
            mudio = GameObject.Find("ARCamera").AddComponent<AudioSource>();
        }
        if(mudio!=null && mudio.isPlaying)
        {
            mudio.Stop();
        }
        // ReSetScene runs on every target from ChangeTarget before the dictionaries are cleared.
        // The in-screen set is kept, so its targets can be re-initialised below.
        foreach (var item in m_NowTagert)
        {
            item.Value.ReSetScene();
        }

        m_NowTagertShow.Clear();

        m_NowTagert.Clear();

        foreach (var item in m_NowTagertINScreen)
        {
            item.Value.CheckAndInit();
        }

        isColorMode = -1;
    }

    //隐藏UI
    public static void HideUI()
    {
        IOSManager.m_isUIShow = false;
    }

    //展示UI
    public static void ShowUI()
    {
        IOSManager.m_isUIShow = true;
    }

    /// <summary>
    /// 刷新已激活图片队列
    /// </summary>
    public void FreshActivationImage()
    {
        if(AllActivationImage==null)
        {
            AllActivationImage = new List<string>();
        }

        if (isActivation)
        {

            string str = IOSManager.getActivationImage();

            if (str != null && str != string.Empty)
            {

                // The stored list is comma separated and its items are not trimmed, so "a, b"
                // caches " b". Names already cached are skipped and nothing is ever removed, so a
                // refresh only adds names. A null or empty string adds nothing.
                string[] strs = str.Split(',');

                foreach (var item in strs)
                {
                    if (!isImageActivation(item))
                    {
                        AllActivationImage.Add(item);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 判断某一图片是否被激活
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public bool isImageActivation(string str)
    {
        if (AllActivationImage.Count > 0)
        {
            // Exact, case-sensitive match against the cached names.
            if (AllActivationImage.Contains(str))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 是否激活检测开关开启---false---默认为true
    /// </summary>
    /// <returns></returns>
    public bool isNowImageActivation(string str)
    {
        #region UNITY测试代码
        // Outside iPhone and Android players every image counts as activated.
        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
        {
            return true;
        }
        #endregion

        // These two names are allowed regardless of activation state.
        if (str.Equals("spire") || str.Equals("Plane"))
        {
            return true;
        }
        // With activation detection off, every other image is reported as not activated.
        if (isActivation)
        {
            return isImageActivation(str);
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 打开激活页面
    /// </summary>
    public void startActivation()
    {
        IOSManager.ActivationDetection();
    }

    public void reStartARCamera()
    {
       
        // Static fields survive the reload, but Start runs again and recreates the three
        // dictionaries.
        Application.LoadLevel("ARScene");
    }

    /// <summary>
    /// 运用在拉伸开关上，使所有的对象均放大一定倍数
    /// </summary>
    public static void AllModelScale()
    {
            // Acts only on targets registered through ChangeTarget, not on targets that are merely
            // in view.
            foreach (var item in MainControlManager.m_NowTagert)
            {
                item.Value.ChangeModelsSize();
            }
    }

    /// <summary>
    /// 运用在拉伸开关上，使所有图片均变成黑白或彩色
    /// </summary>
    public static void AllModelChangeColorMode()
    {
        foreach (var item in MainControlManager.m_NowTagert)
        {
            item.Value.ChangeColorMode();
        }
    }

}
