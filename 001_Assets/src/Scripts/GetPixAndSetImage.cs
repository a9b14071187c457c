/*
 * Resamples a rectangular region of a Unity texture into a colour array of a requested size, and
 * converts images between byte arrays, streams, files and System.Drawing bitmaps. GetPixelsFrom
 * reads the region with GetPixels and fills the output row by row. It interpolates bilinearly
 * through getPointColor and getColor when the output is larger in both dimensions, and takes the
 * nearest sample through getShrinkPointColor otherwise. C_GetPixelsFrom resizes by another route:
 * the region is encoded to PNG, scaled as a Bitmap, and decoded back into a texture. Every member
 * is static and no state is shared between calls.
 */
using System;
using UnityEngine;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using Color = UnityEngine.Color;

/// <summary>
/// The empty Start and Update give the component no per-frame behaviour; its static helpers are
/// called directly on the class.
/// </summary>
public class GetPixAndSetImage : MonoBehaviour {

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

   
    /// <summary>
    /// The source size is end minus start after each coordinate is truncated to int, so a start of
    /// (10.7, 0) and an end of (50.2, 20) give a 40 by 20 region. The result is row-major, with
    /// index y * wight + x, and always holds wight * Height colours.
    /// </summary>
    public static Color[] GetPixelsFrom(Texture2D text, Vector2 startPoint, Vector2 endPoint,int wight,int Height)
    {
        int m_wight = (int)endPoint.x - (int)startPoint.x;
        int m_height = (int)endPoint.y - (int)startPoint.y;

        // The region from start to end must lie inside the texture, with end above and to the
        // right of start; otherwise there are no pixels to sample.
        Color[] m_colors = text.GetPixels((int)startPoint.x, (int)startPoint.y, m_wight, m_height);

        Color[] retColors = new Color[wight * Height];

        // Bilinear sampling is chosen only when the output grows in both directions. A 40x20
        // source into 64x64 is interpolated, but a 40x80 source into 64x64 uses nearest samples,
        // because its height shrinks.
        if (m_wight < wight && m_height < Height)
        {
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < wight; x++)
                {
                    // The ratios run from 0 up to, but never reaching, 1. With wight 64, x = 63
                    // gives 0.984, which lands at 39.4 on a 40-pixel-wide source.
                    float xv = (float)x / wight;
                    float yv = (float)y / Height;

                    retColors[y * wight + x] = getPointColor(m_colors, m_wight, m_height, xv, yv);
                }
            }
        }
        else
        {
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < wight; x++)
                {
                    float xv = (float)x / wight;
                    float yv = (float)y / Height;

                    retColors[y * wight + x] = getShrinkPointColor(m_colors, m_wight, m_height, xv, yv);
                }
            }
        }
        return retColors;
    }

    /// <summary>
    /// col must hold wight * Height colours in row-major order, as GetPixelsFrom returns them.
    /// Apply uploads the change so that rendering sees it.
    /// </summary>
    public static void ChangePixels(ref Texture2D text, Vector2 startPoint, int wight, int Height, Color[] col)
    {
        text.SetPixels((int)startPoint.x, (int)startPoint.y, wight, Height, col);
        text.Apply();
    }

    /// <summary>  
    /// 像素插值算法  双线性
    /// </summary>  
    /// Color* col 颜色数组  
    /// int m_wight,int m_height 图片长宽  
    /// float x, float y 0-1的比例坐标  
    /// 返回x,y比例处的插值颜色  
    public static Color getPointColor(Color[] col, int m_wight, int m_height, float x, float y)
    {
        // xx and yy are fractional source coordinates; for a 40-pixel-wide source and x = 0.5, xx
        // is 20.
        float xx = m_wight * x;
        float yy = m_height * y;

        // The first line blends horizontally between the pixel at the truncated coordinate and its
        // right neighbour by the fractional part. For xx = 20.25 this gives c20 + 0.25 * (c21 -
        // c20). The second line does the same for the row above.
        Color p0 = getColor(col, m_wight, m_height, (int)xx + 0, (int)yy + 0) + (xx - (int)xx) * (getColor(col, m_wight,
            m_height, (int)xx + 1, (int)yy + 0) - getColor(col, m_wight, m_height, (int)xx + 0, (int)yy + 0));
        Color p1 = getColor(col, m_wight, m_height, (int)xx + 0, (int)yy + 1) + (xx - (int)xx) * (getColor(col, m_wight,
            m_height, (int)xx + 1, (int)yy + 1) - getColor(col, m_wight, m_height, (int)xx + 0, (int)yy + 1));

        // The two horizontal results are then blended vertically by the fractional part of yy.
        // Neighbours past the last column or row are read through getColor, which clamps them to
        // the edge.
        Color retColor = p0 + (yy - (int)yy) * (p1 - p0);
        return retColor;
    }

    /// <summary>  
    /// 获取数组中的颜色  
    /// </summary>  
    /// Color* col 颜色数组  
    /// int m_wight,int m_height 图片长宽  
    /// int x, int y 像素坐标  
    /// 返回x,y处的颜色  
    public static Color getColor(Color[] col, int m_wight, int m_height, int x, int y)
    {
        // Out-of-range coordinates are pulled to the nearest edge, so x = 40 on a 40-wide image
        // reads column 39 and x = -1 reads column 0. The array is read row-major as x + y * width.
        if (x >= m_wight)
        {
            x = m_wight - 1;
        }
        if (x < 0)
        {
            x = 0;
        }
        if (y >= m_height)
        {
            y = m_height - 1;
        }
        if (y < 0)
        {
            y = 0;
        }

        Color retColor = col[x + y * m_wight];
        return retColor;
    }

    public static Color getShrinkPointColor(Color[] col, int m_wight, int m_height, float x, float y)
    {
        // Truncates to the pixel at or below the scaled point, without clamping. This stays in
        // range only because GetPixelsFrom passes ratios below 1; for example, width 100 and x =
        // 0.5 read column 50.
        float xx = m_wight * x;
        float yy = m_height * y;

        Color retColor = col[(int)xx + (int)yy * m_wight];
        return retColor;
    }

    /// <summary>
    /// Copies the region into a temporary RGB24 texture, so any alpha is dropped before the PNG
    /// encoding.
    /// </summary>
    public static Color[] C_GetPixelsFrom(Texture2D text, Vector2 startPoint, Vector2 endPoint, int wight, int Height)
    {
        int m_wight = (int)endPoint.x - (int)startPoint.x;
        int m_height = (int)endPoint.y - (int)startPoint.y;

        Texture2D addNowText = new Texture2D(m_wight, m_height, TextureFormat.RGB24, true);
        addNowText.filterMode = FilterMode.Bilinear;
        addNowText.wrapMode = TextureWrapMode.Clamp;

        Color[] m_colors = text.GetPixels((int)startPoint.x, (int)startPoint.y, m_wight, m_height);

        addNowText.SetPixels(0, 0, m_wight, m_height, m_colors);
        addNowText.Apply();


        // The region goes from texture to PNG bytes, then to a Bitmap, is scaled by SmallPic to
        // wight by Height, and comes back as PNG bytes.
        byte[] newBits = SmallPic(BytesToBitmap(addNowText.EncodeToPNG()), wight, Height);

        Texture2D retTex = new Texture2D(wight, Height, TextureFormat.RGB24, true);

        // LoadImage replaces the texture's size with that of the decoded PNG, so GetPixels returns
        // the scaled image's wight * Height colours.
        retTex.LoadImage(newBits);

        return retTex.GetPixels();
    }

    /// <summary>
    /// 按大小缩放图片(知道宽度和高度)
    /// </summary>
    /// <param name="objPic">原图片</param>
    /// <param name="intWidth">指定新宽度</param>
    /// <param name="intHeight">指定新高度</param>
    /// <returns>新图片</returns>
    public static byte[] SmallPic(Bitmap objPic, Int32 intWidth, Int32 intHeight)
    {
        // The Bitmap(Image, width, height) constructor draws the source scaled to the given size;
        // the scaled image is returned as PNG bytes.
        Bitmap objNew = null;
        try
        {
            //获取原图片
            // 用指定的大小和格式初始化Bitmap类的新实例。
            objNew = new Bitmap(objPic, intWidth, intHeight);

            return BitmapToBytes(objNew);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            objPic = null; 
            objNew = null;
        }

    }
    /// <summary>
    /// 按给定宽度缩放图片，高度按比例计算
    /// </summary>
    /// <param name="strOldPic">原图片路径</param>
    /// <param name="strNewPic">新图片路径</param>
    /// <param name="intWidth">指定新宽度</param>
    public static void SmallPicWidth(string strOldPic, string strNewPic, Int32 intWidth)
    {
        Bitmap objPic;
        Bitmap objNew;
        try
        {
            //获取原图片
            objPic = new Bitmap(strOldPic);
            // The height keeps the aspect ratio using integer arithmetic, with the multiplication
            // done first. Scaling a 1200x800 image to width 300 gives 300 * 800 / 1200 = 200;
            // fractions are truncated.
            Int32 intHeight = intWidth * objPic.Height / objPic.Width;
            // 用指定的大小和格式初始化Bitmap类的新实例。
            objNew = new Bitmap(objPic, intWidth, intHeight);
            objNew.Save(strNewPic);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            objPic = null;
            objNew = null;
        }
    }

    /// <summary>
    /// 按给定高度缩放图片，宽度按比例计算
    /// </summary>
    /// <param name="strOldPic">原图片路径</param>
    /// <param name="strNewPic">新图片路径</param>
    /// <param name="intHeight">指定新高度</param>
    public static void SmallPicHeight(string strOldPic, string strNewPic, Int32 intHeight)
    {
        Bitmap objPic;
        Bitmap objNew;
        try
        {
            //获取原图片
            objPic = new Bitmap(strOldPic);
            // Same rule in the other direction: height 200 on a 1200x800 image gives a width of
            // 200 * 1200 / 800 = 300.
            Int32 intWidth = intHeight * objPic.Width / objPic.Height;
            // 用指定的大小和格式初始化Bitmap类的新实例。
            objNew = new Bitmap(objPic, intWidth, intHeight);
            objNew.Save(strNewPic);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            objPic = null;
            objNew = null;
        }
    }

    /// <summary>
    /// BytesToBitmap
    /// </summary>
    /// <param name="Bytes"></param>
    /// <returns></returns>
    public static System.Drawing.Bitmap BytesToBitmap(Byte[] Bytes)
    {
        MemoryStream ms = null;
        try
        {
            ms = new MemoryStream(Bytes);
            // Wrapping the FromStream image in a new Bitmap makes a copy that does not depend on
            // the stream, so the stream can be closed in finally.
            Bitmap rBitMap = new Bitmap((System.Drawing.Bitmap)System.Drawing.Bitmap.FromStream(ms));
            return rBitMap;
        }
        catch (ArgumentNullException e)
        {
            throw e;
        }
        catch (ArgumentException e)
        {
            throw e;
        }
        finally
        {
            ms.Close();
        }
    }

    /// <summary> 
    /// BitmapToBytes
    /// </summary> 
    /// <param name="Bitmap"></param> 
    /// <returns></returns> 
    public static Byte[] BitmapToBytes(Bitmap Bitmap)
    {
        MemoryStream ms = null;
        try
        {
            ms = new MemoryStream();
            // Always encodes as PNG, whatever format the bitmap was loaded from.
            Bitmap.Save(ms, ImageFormat.Png);
            byte[] byteImage = new Byte[ms.Length];
            // ToArray returns the stream's contents and replaces the array allocated on the line
            // above.
            byteImage = ms.ToArray();
            return byteImage;
        }
        catch (ArgumentNullException ex)
        {
            throw ex;
        }
        finally
        {
            ms.Close();
        }
    }

    /// <summary> 
    /// Stream转byte[] 
    /// </summary> 
    /// <param name="stream"></param> 
    /// <returns></returns> 
    public static Byte[] StreamToBytes(Stream stream)
    {
        // Reads from the stream's current position, then seeks back to the start so the caller can
        // read the same stream again. The stream must support Length and Seek.
        byte[] bytes = new byte[stream.Length];
        stream.Read(bytes, 0, bytes.Length);

        // 设置当前流的位置为流的开始 
        stream.Seek(0, SeekOrigin.Begin);
        return bytes;
    }

    /// <summary> 
    /// byte[]转Stream 
    /// </summary> 
    /// <param name="bytes"></param> 
    /// <returns></returns> 
    public static Stream BytesToStream(Byte[] bytes)
    {
        Stream stream = new MemoryStream(bytes);
        return stream;
    }

    /// <summary> 
    /// Stream转文件 
    /// </summary> 
    /// <param name="stream"></param> 
    /// <param name="fileName"></param> 
    public static void StreamToFile(Stream stream, string fileName)
    {
        // 把 Stream 转换成 byte[] 
        byte[] bytes = new byte[stream.Length];
        // Same read-and-rewind as StreamToBytes. FileMode.Create below overwrites any existing
        // file at fileName.
        stream.Read(bytes, 0, bytes.Length);
        // 设置当前流的位置为流的开始 
        stream.Seek(0, SeekOrigin.Begin);
        // 把 byte[] 写入文件 
        FileStream fs = new FileStream(fileName, FileMode.Create);
        BinaryWriter bw = new BinaryWriter(fs);
        bw.Write(bytes);
        bw.Close();
        fs.Close();
    }

    /// <summary> 
    /// 文件转Stream 
    /// </summary> 
    /// <param name="fileName"></param> 
    /// <returns></returns> 

    public static Stream FileToStream(string fileName)
    {
        // 打开文件 
        FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
        // 读取文件的 byte[] 
        byte[] bytes = new byte[fileStream.Length];
        // The whole file is read into memory and the file is closed, so the returned MemoryStream
        // holds no open file handle.
        fileStream.Read(bytes, 0, bytes.Length);
        fileStream.Close();
        // 把 byte[] 转换成 Stream 
        Stream stream = new MemoryStream(bytes);
        return stream;
    }

}
