// Stand-in for Unity's texture types: TextureFormat, SpriteMeshType, Texture, Texture2D, RenderTexture and Sprite.
using System;
using System.IO;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32 }

    public enum SpriteMeshType { FullRect, Tight }

    public class Texture : Object
    {
        public virtual int width => 0;
        public virtual int height => 0;
    }

    // Pixels are kept row-major from the bottom-left corner: index y * width + x.
    public class Texture2D : Texture
    {
        private int w, h;
        private Color[] pixels;

        public Texture2D(int width, int height) { Allocate(width, height); }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public override int width => w;
        public override int height => h;

        private void Allocate(int width, int height)
        {
            w = Math.Max(0, width);
            h = Math.Max(0, height);
            pixels = new Color[w * h]; // default(Color) is Color.clear
        }

        public Color GetPixel(int x, int y) => pixels.Length == 0 ? Color.clear : pixels[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)];

        public void SetPixel(int x, int y, Color color) { if (x >= 0 && x < w && y >= 0 && y < h) pixels[y * w + x] = color; }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height.", nameof(colors));
            Array.Copy(colors, pixels, pixels.Length);
        }

        public bool Resize(int width, int height) { Allocate(width, height); return true; }

        public void Apply() { }

        // Copies the source rectangle of RenderTexture.active to (destX, destY); what lies outside it reads as Color.clear.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            int sx = (int)source.x, sy = (int)source.y, sw = (int)source.width, sh = (int)source.height;
            for (int y = 0; y < sh; y++)
                for (int x = 0; x < sw; x++)
                    SetPixel(destX + x, destY + y, rt == null ? Color.clear : rt.ReadPixel(sx + x, sy + y));
        }

        public byte[] EncodeToPNG()
        {
            byte[] data = new byte[w * h * 4];
            for (int y = 0; y < h; y++)
            {
                int row = (h - 1 - y) * w * 4; // PNG rows start at the top
                for (int x = 0; x < w; x++)
                {
                    Color c = pixels[y * w + x];
                    int i = row + x * 4;
                    data[i] = ToByte(c.r); data[i + 1] = ToByte(c.g); data[i + 2] = ToByte(c.b); data[i + 3] = ToByte(c.a);
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(data, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        public bool LoadImage(byte[] data)
        {
            try
            {
                StbImageSharp.ImageResult image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                Allocate(image.Width, image.Height);
                for (int y = 0; y < h; y++)
                {
                    int row = (h - 1 - y) * w * 4;
                    for (int x = 0; x < w; x++)
                    {
                        int i = row + x * 4;
                        pixels[y * w + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static byte ToByte(float v) => (byte)Math.Round(Mathf.Clamp01(v) * 255f);
    }

    // Nothing is rendered here, so a render texture's content is always blank (Color.clear).
    public class RenderTexture : Texture
    {
        /// <summary>
        /// The size is ignored, so width and height read 0, whereas Unity's render texture has the
        /// given size.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { }
        public static RenderTexture active { get; set; }
        internal Color ReadPixel(int x, int y) => Color.clear;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Vector4 border { get; set; } // x left, y bottom, z right, w top

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, new Vector4(0f, 0f, 0f, 0f));

        /// <summary>
        /// Pivot, pixelsPerUnit, extrude and meshType are not kept, whereas a Unity sprite keeps
        /// its pivot and pixelsPerUnit.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            if (texture == null) return null;
            return new Sprite { texture = texture, rect = rect, border = border };
        }
    }
}
