/*
 * Samples the camera image under a tracked image target into a fixed-size square texture, checks
 * whether that texture looks coloured, and then hands off to the sibling MainManarge component.
 * GetCameraImage is the entry point. It recreates the screen-sized m_text, calls getScreenImage on
 * MainManarge's m_ImageIn, and then runs GetTargetImage. GetTargetImage walks a grid over the
 * target's local plane, projects each point through the AR camera, and bilinearly samples m_text.
 * When MainControlManager.isCorlorControl is on, four small patches are tested for colour. Each
 * failure raises failTimes, which loosens the test on later attempts.
 */
using UnityEngine;
using System.Collections;
using Vuforia;
using System.Collections.Generic;

public class ImageCutManarge : MonoBehaviour {

    /// <summary>
    /// Screen-sized texture that getPointColor samples; it is recreated on every accepted
    /// GetCameraImage call.
    /// </summary>
    public Texture2D m_text;

    /// <summary>
    /// Square result texture of 512 / scale pixels per side, which is 256 by 256 with the default
    /// scale of 2.
    /// </summary>
    public Texture2D m_Targettext;

    private Camera m_eyeCamera;

    /// <summary>
    /// Selects which viewport-to-pixel mapping getPointColor uses.
    /// </summary>
    public bool isFront;

    /// <summary>
    /// Counts failed colour checks, capped at 2; only Start resets it. isImageRGB needs more than 2
    /// - failTimes coloured patches, so 3 patches are needed at first, 2 after one failure and 1
    /// after two.
    /// </summary>
    private int failTimes;

    /// <summary>
    /// Divides the 512 base size and every patch coordinate in isImageRGB. With 2, a 14 by 10 patch
    /// becomes 7 by 5 pixels.
    /// </summary>
    public static int scale = 2;

	// Use this for initialization
	void Start () {

        failTimes = 0;

        // Requires a GameObject named ARCamera with a Camera on it or on a child; getPointColor
        // projects through that camera.
        GameObject ARCamera = GameObject.Find("ARCamera");
        
        m_eyeCamera = ARCamera.GetComponentInChildren<Camera>();

        
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void GetCameraImage()
    {
        MainManarge mMain = this.GetComponent<MainManarge>();

        // Only runs when MainManarge has started and its scene type is AllIN; otherwise it just
        // sets mMain.m_isCut back to false.
        if (mMain.hasStart && mMain.imageType == MainManarge.Image_Scene_Type.AllIN)
        {

            if (m_text)
            {
                // The previous texture is destroyed before a new one is allocated, so repeated
                // captures do not pile up textures.
                DestroyImmediate(m_text, true);
            }
            m_text = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);

            //获得手机UI界面
            mMain.m_ImageIn.getScreenImage();

            GetTargetImage();
        }
        else
        {
            mMain.m_isCut = false;
        }

    }

    /// <summary>
    /// 获得Target部分的数据、、当生成图片的时候、、再生成另外一个
    /// </summary>
    private void GetTargetImage()
    {
        if (m_Targettext)
        {
            DestroyImmediate(m_Targettext, true);
        }
        m_Targettext = new Texture2D(512 / scale, 512 / scale, TextureFormat.RGB24, true);
        Vector2 size = this.GetComponent<MainManarge>().getImageTargetSize();

        Vector3 m_startPoint;
        Vector3 m_endPoint;

        // The target's longer side spans -0.5 to 0.5 in local units and the shorter side is scaled
        // by the ratio. A size of (200, 100) gives x from -0.5 to 0.5 and z from -0.25 to 0.25. A
        // square target takes the else branch, which yields the same square span.
        if (size.x > size.y)
        {
            m_startPoint = new Vector3(-0.5f, 0, -size.y/2/size.x);
            m_endPoint = new Vector3(0.5f, 0, size.y / 2 / size.x);
        }
        else
        {
            m_startPoint = new Vector3(-size.x / 2/ size.y,  0,-0.5f);
            m_endPoint = new Vector3(size.x / 2 / size.y, 0, 0.5f);
        }

        // getPointsColor returns exactly (512 / scale) squared colours in row-major order, which
        // is what SetPixels needs for the whole texture.
        m_Targettext.SetPixels(getPointsColor(m_startPoint, m_endPoint, 512 / scale, 512 / scale));
        m_Targettext.Apply();

        if (MainControlManager.isCorlorControl)
        {
            if (isImageRGB())
            {
                Debug.Log("彩色图片！");
                this.GetComponent<MainManarge>().ChangeAllImage();
            }
            else
            {
                // The cap keeps failTimes at 2 at most, so the threshold in isImageRGB never drops
                // below one coloured patch.
                if (failTimes<2)
                {
                    failTimes++;
                }
                this.GetComponent<MainManarge>().EndLoading();
                Debug.Log("黑白图片！");

                // A greyscale result stops loading and shows a localized tip, with FreshBtnCB on
                // ARCamera named as the callback.
                IOSManager.ShowBox(string.Empty, LanguageManager.GetTipsText("caiseTips", LanguageManager.m_Nowlanguage), "ARCamera", "FreshBtnCB");
            }
        }
        else
        {
            this.GetComponent<MainManarge>().ChangeAllImage();

        }
    }

    /// <summary>
    /// 判断图是否为水平
    /// </summary>
    /// <returns></returns>
    private bool isImagehorizontal(string targetName)
    {
        // The decision uses the target size alone. A square target counts as not horizontal, so it
        // is tested with the vertical patch layout.
        Vector2 size = this.GetComponent<MainManarge>().getImageTargetSize();

        if (size.x > size.y)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// 运用协程来保存图片
    /// </summary>
    /// <param name="m_colors"></param>
    /// <param name="m_rect"></param>
    /// <param name="m_name"></param>
    private void StartSave(Color[] m_colors, Rect m_rect, string m_name)
    {
        StartCoroutine(SaveColor(m_colors, m_rect, m_name));
    }

    /// <summary>
    /// m_colors must hold width * height colours after the rect's size is truncated to int.
    /// </summary>
    IEnumerator SaveColor(Color[] m_colors,Rect m_rect,string m_name)
    {
        Texture2D cutText = new Texture2D((int)m_rect.width, (int)m_rect.height, TextureFormat.RGB24, true);
        cutText.SetPixels(m_colors);
        cutText.Apply();

        // Yielding an ordinary object makes the coroutine wait one frame before encoding.
        yield return cutText;
        byte[] bt = cutText.EncodeToPNG();

        // Writes m_name.png into the database folder and overwrites any file with that name.
        System.IO.File.WriteAllBytes(IOSManager.GetDBPath() + "/" + m_name + ".png", bt);
        
    }

    /// <summary>
    /// 判断图片是否是彩色的
    /// </summary>
    /// <returns></returns>
    private bool isImageRGB()
    {
        // The patch positions are given in 512-pixel coordinates and divided by scale. With scale
        // 2, the first horizontal patch starts at (10, 40) and is 7 by 5 pixels. Horizontal
        // targets use patches 14 wide and 10 high, vertical ones 10 wide and 14 high.
        int rgbTimes = 0;

        if (isImagehorizontal(this.GetComponent<MainManarge>().m_TargetImageName))
        {
            if (isColorRGB(m_Targettext.GetPixels(20/scale, 80/ scale, 14/ scale, 10/ scale)))
            {
                rgbTimes++;
            }
            if (isColorRGB(m_Targettext.GetPixels(20/ scale, 492/ scale, 14/ scale, 10/ scale)))
            {
                rgbTimes++;
            }
            if (isColorRGB(m_Targettext.GetPixels(470 / scale, 88 / scale, 14/ scale, 10/ scale)))
            {
                rgbTimes++;
            }
            if (isColorRGB(m_Targettext.GetPixels(470 / scale, 492 / scale, 14/ scale, 10/ scale)))
            {
                rgbTimes++;
            }
        }
        else
        {
            if (isColorRGB(m_Targettext.GetPixels(22 / scale, 464/ scale, 10/ scale, 14/ scale)))
            {
                rgbTimes++;
            }
            if (isColorRGB(m_Targettext.GetPixels(22 / scale, 80 / scale, 10/ scale, 14/ scale)))
            {
                rgbTimes++;
            }
            if (isColorRGB(m_Targettext.GetPixels(484 / scale, 80 / scale, 10/ scale, 14/ scale)))
            {
                rgbTimes++;
            }
            if (isColorRGB(m_Targettext.GetPixels(484 / scale, 460 / scale, 10/ scale, 14/ scale)))
            {
                rgbTimes++;
            }
        }

        // With failTimes 0, 3 or 4 of the 4 patches must be coloured; with 1, at least 2; with 2,
        // at least 1.
        if (rgbTimes > 2-failTimes)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 判断数组中的颜色是否满足RGB要求
    /// </summary>
    /// <param name="colors"></param>
    /// <returns></returns>
    private bool isColorRGB(Color[] colors)
    {
        // A patch counts as coloured when more than 10% of its pixels have a channel spread above
        // 50 on the 0-255 scale. For a 35-pixel patch, 4 pixels give 0.114 and pass, while 3 give
        // 0.086 and fail. An empty array gives 0 / 0, which is NaN, so the comparison is false.
        int trueNum = 0;
        int allNum = colors.Length;
        for (int x = 0; x < allNum; x++)
        {
            if (GetRGBDiff(colors[x]) > 50)
            {
                trueNum++;
            }
        }
        if (( (float)trueNum / allNum) > 0.1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 判断颜色是否满足RGB特征
    /// </summary>
    /// <param name="rgb"></param>
    /// <returns></returns>
    public bool GetRGB(Color rgb)
    {
        Debug.Log("RGB=" + rgb);

        // Near-white, with every channel at least 0.78, and near-black, with every channel at most
        // 0.1, are rejected first.
        if (rgb.r >= 0.78 && rgb.g >= 0.78 && rgb.b >= 0.78) return false;

        if (rgb.r <= 0.1 && rgb.g <= 0.1 && rgb.b <= 0.1) return false;

        // Only strong red with low blue passes; green is not checked. (0.8, 0.5, 0.3) returns true
        // and (0.8, 0.5, 0.5) returns false.
        if ( rgb.r >= 0.7 && rgb.b <= 0.39)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// 获得差值
    /// </summary>
    /// <param name="rgb"></param>
    /// <returns></returns>
    public int GetRGBDiff(Color rgb)
    {
        // The result is the largest pairwise channel difference scaled to 0-255 and truncated.
        // (0.8, 0.5, 0.3) gives 76, 127 and 51, so the result is 127; any grey gives 0.
        int rg = Mathf.Abs((int)((rgb.r - rgb.g) * 255));
        int rb = Mathf.Abs((int)((rgb.r - rgb.b) * 255));
        int gb = Mathf.Abs((int)((rgb.g - rgb.b) * 255));

        return Mathf.Max(rg, rb, gb);
    }

    /// <summary>
    /// 获得手机摄像机下的某个点的颜色
    /// </summary>
    /// <param name="m_point"></param>
    public Color getPointColor(Vector3 m_point)
    {
        // The viewport point runs from 0 to 1 on each axis before it is scaled to pixels of
        // m_text.
        Vector3 m_screenPoint = m_eyeCamera.WorldToViewportPoint(m_point);

        int m_width = m_text.width;
        int m_height = m_text.height;

        float x = 0;
        float y = 0;
        // The back camera flips both axes, the front camera on iPhone flips only x, and the front
        // camera elsewhere flips only y.
        if (isFront)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                x = (1 - m_screenPoint.x) * m_height;
                y = m_screenPoint.y * m_width;
            }
            else
            {
                x = m_screenPoint.x * m_height;
                y = (1 - m_screenPoint.y) * m_width;
            }
        }
        else
        {
            x = (1 - m_screenPoint.x) * m_height;
            y = (1 - m_screenPoint.y) * m_width;
        }


        // The axes are swapped: viewport y, scaled by the width, chooses the column, and viewport
        // x, scaled by the height, chooses the row. For the back camera, viewport (0.25, 0.5) on a
        // 1080x1920 m_text gives row (1 - 0.25) * 1920 = 1440 and column 0.5 * 1080 = 540.
        m_screenPoint.x = y;
        m_screenPoint.y = x;

        // Bilinear blend as in GetPixAndSetImage.getPointColor, but read through GetPixel, which
        // resolves coordinates past the edge according to the texture's wrap mode.
        Color p0 = m_text.GetPixel((int)m_screenPoint.x + 0, (int)m_screenPoint.y + 0) + (m_screenPoint.x - (int)m_screenPoint.x) * (m_text.GetPixel((int)m_screenPoint.x + 1, (int)m_screenPoint.y + 0) - m_text.GetPixel((int)m_screenPoint.x + 0, (int)m_screenPoint.y + 0));
        Color p1 = m_text.GetPixel((int)m_screenPoint.x + 0, (int)m_screenPoint.y + 1) + (m_screenPoint.x - (int)m_screenPoint.x) * (m_text.GetPixel((int)m_screenPoint.x + 1, (int)m_screenPoint.y + 1) - m_text.GetPixel((int)m_screenPoint.x + 0, (int)m_screenPoint.y + 1));

        Color retColor = p0 + (m_screenPoint.y - (int)m_screenPoint.y) * (p1 - p0);
        return retColor;
    }

    /// <summary>
    /// 获得在手机中的点集合
    /// </summary>
    /// <param name="m_point"></param>
    /// <param name="m_point1"></param>
    /// <param name="wight"></param>
    /// <param name="height"></param>
    /// <returns></returns>
    public Color[] getPointsColor(Vector3 m_point, Vector3 m_point1, int wight, int height)
    {
        Color[] m_NowColors = new Color[wight * height];

        int x = 0;

        // The grid spans x and z only, and y is ignored. The first sample is at m_point and the
        // last is one step short of m_point1.
        float m_wight = m_point1.x - m_point.x;
        float m_height = m_point1.z - m_point.z;

        float stepX = m_wight / wight;
        float stepZ = m_height / height;

        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < wight; j++)
            {
                Vector3 p = new Vector3(j * stepX, 0, i * stepZ);
                Vector3 p2 = m_point + p;
                // Each local point is converted to world space through this object's transform, so
                // the sampling grid follows the tracked target.
                Vector3 p3 = this.gameObject.transform.localToWorldMatrix.MultiplyPoint3x4(p2);
                m_NowColors[x] = getPointColor(p3);
                x++;
            }
        }
        return m_NowColors;
    }


    /// <summary>
    /// 截取摄像机内容
    /// </summary>
    /// <param name="camera"></param>
    /// <param name="rect"></param>
    /// <returns></returns>
    private Texture2D CaptureCamera(Camera camera, Rect rect)
    {

        //开启摄像机
        camera.enabled = true;
        //创建一个RenderTexture对象   ---暂时理解截图相当于以照片的形式保存的记忆
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);

        //临时设置相关相机的targetTexture为rt , 并手动渲染相关相机 ,相当于给照片曝光
        camera.targetTexture = rt;
        // The camera renders into rt, and ReadPixels then copies from RenderTexture.active. Both
        // must point at rt before the read and be cleared before rt is destroyed.
        camera.Render();

        //激活这个rt ,并从中中读取像素。
        RenderTexture.active = rt;
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);// 注：这个时候，它是从RenderTexture.active中读取像素
        screenShot.Apply();

        //重置相关参数，以使用camera继续在屏幕上显示
        camera.targetTexture = null;
        RenderTexture.active = null; //可加可不加
        GameObject.Destroy(rt);

        //最后将这些纹理数据，成一个png图片文件
        byte[] bytes = screenShot.EncodeToPNG();
        string filename = IOSManager.GetDBPath() + "/Screenshot.png";
        // Writes Screenshot.png into the database folder and overwrites the previous capture.
        System.IO.File.WriteAllBytes(filename, bytes);
        Debug.Log(string.Format("截屏了一张照片: {0}", filename));

        //让ImageCamera取消开启状态
        camera.enabled = false;

        return screenShot;
        
    }

    private void GetTargetCamareImage()
    {
        if (m_Targettext)
        {
            DestroyImmediate(m_Targettext, true);
        }
        Vector2 size = this.GetComponent<MainManarge>().getImageTargetSize();
        // Unlike GetTargetImage, this uses the target's full size rather than a span normalized to
        // 1.
        Vector3 m_startPoint = new Vector3(-size.x / 2, 0, -size.y / 2);
        Vector3 m_endPoint = new Vector3(size.x / 2, 0, size.y / 2);
        Camera imageCamera = GameObject.Find("ImageCamera").GetComponent<Camera>();
        Vector3 start = imageCamera.WorldToScreenPoint(m_startPoint);
        Vector3 end = imageCamera.WorldToScreenPoint(m_endPoint);
        // The corners are projected to screen pixels through the camera named ImageCamera, and
        // their difference gives the rectangle handed to CaptureCamera.
        Rect m_rect = new Rect(start.x, start.y, end.x - start.x, (end.y - start.y));

        Texture2D ret = CaptureCamera(imageCamera, m_rect);
    }
}
