// Stand-in for the Unity engine: textures with real pixels (PNG through System.Drawing), sprites, render textures, fonts.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    // Pixels are kept row by row from the bottom row up, as Unity keeps them; 8 bits a channel.
    public class Texture2D : Texture
    {
        Color[] pixels;
        TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The mipmap flag is ignored and no mip levels are kept, unlike Unity, which builds them
        /// when the flag is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.format = format;
            Resize(width, height);
        }

        void Resize(int w, int h)
        {
            width = w; height = h;
            pixels = new Color[w * h];
            Color blank = Store(Color.clear);
            for (int i = 0; i < pixels.Length; i++) pixels[i] = blank;
        }

        Color Store(Color c)
        {
            return new Color(Byte(c.r) / 255f, Byte(c.g) / 255f, Byte(c.b) / 255f, format == TextureFormat.RGB24 ? 1f : Byte(c.a) / 255f);
        }
        static int Byte(float v) { return (int)Math.Round(Mathf.Clamp01(v) * 255f); }

        public Color GetPixel(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Clamp)
            {
                x = Mathf.Clamp(x, 0, width - 1);
                y = Mathf.Clamp(y, 0, height - 1);
            }
            else
            {
                x = ((x % width) + width) % width;
                y = ((y % height) + height) % height;
            }
            return pixels[y * width + x];
        }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
            {
                Debug.LogError("Texture rectangle is out of bounds");
                return new Color[0];
            }
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(pixels, (y + j) * width + x, r, j * blockWidth, blockWidth);
            return r;
        }

        public void SetPixels(Color[] colors) { SetPixels(0, 0, width, height, colors); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height)
            {
                Debug.LogError("Texture rectangle is out of bounds");
                return;
            }
            if (colors == null || colors.Length < blockWidth * blockHeight)
            {
                Debug.LogError("SetPixels: size of data to be filled was larger than array");
                return;
            }
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    pixels[(y + j) * width + x + i] = Store(colors[j * blockWidth + i]);
        }

        /// <summary>
        /// Does nothing here, and the texture stays readable. In Unity, passing
        /// makeNoLongerReadable true frees the pixel copy, so later GetPixel calls fail.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        // Reads from the screen, which shows the camera frame; the frame is stretched over the screen if their sizes differ.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            // Always reads the host's camera frame and ignores RenderTexture.active; Unity reads
            // from that render texture when one is set.
            Texture2D frame = Host.CameraFrame;
            int sw = Screen.width, sh = Screen.height;
            int w = (int)source.width, h = (int)source.height, sx = (int)source.x, sy = (int)source.y;
            for (int j = 0; j < h; j++)
                for (int i = 0; i < w; i++)
                {
                    int px = sx + i, py = sy + j, tx = destX + i, ty = destY + j;
                    if (tx < 0 || ty < 0 || tx >= width || ty >= height) continue;
                    Color c = Color.black;
                    if (frame != null && px >= 0 && py >= 0 && px < sw && py < sh)
                        c = frame.pixels[(int)((long)py * frame.height / sh) * frame.width + (int)((long)px * frame.width / sw)];
                    pixels[ty * width + tx] = Store(c);
                }
        }

        public byte[] EncodeToPNG()
        {
            var argb = new int[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[(height - 1 - y) * width + x];
                    argb[y * width + x] = (Byte(c.a) << 24) | (Byte(c.r) << 16) | (Byte(c.g) << 8) | Byte(c.b);
                }
            using (var bmp = new Bitmap(Math.Max(width, 1), Math.Max(height, 1), PixelFormat.Format32bppArgb))
            using (var ms = new MemoryStream())
            {
                BitmapData d = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                for (int y = 0; y < height; y++) Marshal.Copy(argb, y * width, d.Scan0 + y * d.Stride, width);
                bmp.UnlockBits(d);
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        // Replaces size and pixels with the image's; a PNG keeps its alpha (ARGB32), a JPG becomes RGB24.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            int[] argb;
            try
            {
                using (var bmp = new Bitmap(new MemoryStream(data)))
                {
                    w = bmp.Width; h = bmp.Height;
                    argb = new int[w * h];
                    BitmapData d = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    for (int y = 0; y < h; y++) Marshal.Copy(d.Scan0 + y * d.Stride, argb, y * w, w);
                    bmp.UnlockBits(d);
                    format = bmp.RawFormat.Equals(ImageFormat.Jpeg) ? TextureFormat.RGB24 : TextureFormat.ARGB32;
                }
            }
            catch (Exception) { return false; }
            Resize(w, h);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int p = argb[(h - 1 - y) * w + x];
                    pixels[y * w + x] = Store(new Color((p >> 16 & 255) / 255f, (p >> 8 & 255) / 255f, (p & 255) / 255f, (p >> 24 & 255) / 255f));
                }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot is dropped here, while Unity's sprite keeps it.
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
    }

    public class Font : Object { }
}
