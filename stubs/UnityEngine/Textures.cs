// Stands in for UnityEngine.Texture, Texture2D and Sprite: sizes and pixel bytes, nothing drawn.
using System;

namespace UnityEngine
{
    public partial class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }

        public FilterMode filterMode { get; set; }

        public TextureWrapMode wrapMode { get; set; }
    }

    public partial class Texture2D : Texture
    {
        private byte[] encoded = new byte[0];

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
            this.format = format;
        }

        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        public static Texture2D whiteTexture
        {
            // A new 4x4 texture on each call whose pixels read as clear, where Unity hands back
            // one shared white texture.
            get { return new Texture2D(4, 4); }
        }

        /// <summary>Keeps the image bytes and reads the size from a PNG or JPEG header.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            // Only the bytes are kept and the size read from the header; Unity decodes the pixels
            // as well.
            encoded = data;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P')
            {
                width = ReadBigEndian(data, 16);
                height = ReadBigEndian(data, 20);
                return true;
            }
            for (var i = 2; i + 8 < data.Length; i++)
            {
                if (data[i] == 0xFF && (data[i + 1] == 0xC0 || data[i + 1] == 0xC2))
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
            }
            return data[0] == 0xFF && data[1] == 0xD8;
        }

        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            return LoadImage(data);
        }

        private static int ReadBigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }

        public byte[] EncodeToPNG()
        {
            // Gives back the stored bytes as they came, even raw pixel data or a JPEG, where Unity
            // encodes the pixels.
            return encoded;
        }

        public byte[] EncodeToJPG()
        {
            return encoded;
        }

        /// <summary>Takes raw pixel bytes (kept as they are, not an encoded image).</summary>
        public void LoadRawTextureData(byte[] data)
        {
            encoded = data;
        }

        public void LoadRawTextureData(IntPtr data, int size)
        {
            var bytes = new byte[size];
            System.Runtime.InteropServices.Marshal.Copy(data, bytes, 0, size);
            encoded = bytes;
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public void SetPixel(int x, int y, Color color)
        {
        }

        public Color GetPixel(int x, int y)
        {
            // Always clear here, as no pixels are stored; Unity returns the texture's pixel.
            return Color.clear;
        }

        public bool Resize(int newWidth, int newHeight)
        {
            width = newWidth;
            height = newHeight;
            return true;
        }
    }

    public partial class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Rect textureRect
        {
            get { return rect; }
        }

        public Vector2 pivot { get; private set; }

        public float pixelsPerUnit { get; private set; } = 100f;

        public Vector4 border { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture == null ? string.Empty : texture.name };
        }
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGBA4444 = 13,
        BGRA32 = 14
    }
}
