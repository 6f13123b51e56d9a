// Stand-in for Unity's value types, textures with real pixels (StbImageSharp decodes,
// StbImageWriteSharp encodes), sprites, fonts, and WWW: a GET over real HTTP in the background.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 one { get { return new Vector2(1, 1); } }
        /// <summary>
        /// Exact comparison here, unlike Unity, where == also holds for vectors that are only
        /// approximately equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public override bool Equals(object other) { return other is Vector2 v && v == this; }
        public override int GetHashCode() { return (x, y).GetHashCode(); }
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.x * f, v.y * f, v.z * f); }
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        /// <summary>
        /// t is not clamped here, unlike Unity, which clamps it to 0..1.
        /// </summary>
        public static Color Lerp(Color p, Color q, float t)
        {
            return new Color(p.r + (q.r - p.r) * t, p.g + (q.g - p.g) * t, p.b + (q.b - p.b) * t, p.a + (q.a - p.a) * t);
        }
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static int Clamp(int value, int min, int max) { return Math.Min(Math.Max(value, min), max); }
    }

    public enum TextureFormat { RGBA32 = 4 }

    public class Texture2D : Object
    {
        Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// mipChain is ignored, and GetPixels ignores miplevel: there is only the full-size level,
        /// unlike Unity, which keeps smaller mip levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.format = format;
            Resize(width, height);
        }

        void Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }

        public Color[] GetPixels(int miplevel = 0) { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors, int miplevel = 0) { Array.Copy(colors, pixels, pixels.Length); }
        /// <summary>
        /// Empty because the pixels are read straight from the array, while Unity uploads them to
        /// the GPU here.
        /// </summary>
        public void Apply() { }

        Color Pixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }

        /// <summary>The colour at normalized coordinates, blended from the four nearest pixels.</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * width - 0.5f, fy = v * height - 0.5f;
            int x = (int)Math.Floor(fx), y = (int)Math.Floor(fy);
            float tx = fx - x, ty = fy - y;
            return Color.Lerp(Color.Lerp(Pixel(x, y), Pixel(x + 1, y), tx), Color.Lerp(Pixel(x, y + 1), Pixel(x + 1, y + 1), tx), ty);
        }

        /// <summary>Decodes a PNG or JPEG into this texture, which takes the image's size.</summary>
        public bool LoadImage(byte[] data)
        {
            StbImageSharp.ImageResult image;
            try { image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            Resize(image.Width, image.Height);
            var p = image.Data;
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = new Color(p[i * 4] / 255f, p[i * 4 + 1] / 255f, p[i * 4 + 2] / 255f, p[i * 4 + 3] / 255f);
            }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            var data = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                var c = pixels[i];
                data[i * 4] = (byte)(c.r * 255); data[i * 4 + 1] = (byte)(c.g * 255); data[i * 4 + 2] = (byte)(c.b * 255); data[i * 4 + 3] = (byte)(c.a * 255);
            }
            using (var stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = (texture.name + " " + rect.width + "x" + rect.height).Trim() };
        }
    }

    public class Font : Object { }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
        readonly Task request;
        byte[] data;
        string failure;
        Texture2D decoded;

        public WWW(string url)
        {
            this.url = url;
            request = Fetch(url);
        }

        async Task Fetch(string address)
        {
            try
            {
                using (var response = await client.GetAsync(address).ConfigureAwait(false))
                {
                    data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { failure = e.Message; }
        }

        public string url { get; private set; }
        public override bool keepWaiting { get { return !request.IsCompleted; } }
        public byte[] bytes { get { return data ?? new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public string error { get { return failure; } }

        /// <summary>The downloaded image; Unity's small placeholder when there is none.</summary>
        public Texture2D texture
        {
            get
            {
                if (decoded == null)
                {
                    decoded = new Texture2D(8, 8) { name = url };
                    if (!decoded.LoadImage(bytes)) decoded = new Texture2D(8, 8) { name = "placeholder" };
                }
                return decoded;
            }
        }

        public void Dispose() { }
    }
}
