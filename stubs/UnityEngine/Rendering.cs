// Stand-in for Unity's rendering and physics: cameras, renderers, colliders and raycasts,
// materials and shaders, textures (a real JPEG through StbImageWriteSharp), the front camera,
// and GL, which records the lines drawn instead of drawing them. The screen is blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float depth;
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main { get { return Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
        /// <summary>The camera that is rendering, during OnRenderObject.</summary>
        public static Camera current { get; internal set; }

        /// <summary>A perspective ray from the camera through a screen point (pixels, origin bottom left).</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float px = rect.x * Screen.width, py = rect.y * Screen.height, pw = rect.width * Screen.width, ph = rect.height * Screen.height;
            float nx = (pos.x - px) / pw * 2 - 1, ny = (pos.y - py) / ph * 2 - 1;
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
            var dir = new Vector3(nx * tan * pw / ph, ny * tan, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Material mat;
        /// <summary>
        /// The first read makes and keeps a new Standard-shader material; Unity instead copies the
        /// renderer's shared material into a per-renderer instance.
        /// </summary>
        public Material material { get { return mat ?? (mat = new Material(Shader.Find("Standard"))); } set { mat = value; } }
    }

    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }

    public class Collider : Component { public bool isTrigger; }

    /// <summary>A box at its object's world position, sized by its lossy scale.</summary>
    public class BoxCollider : Collider { }

    public static class Physics
    {
        /// <summary>Hits the nearest active box collider on the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float best = float.MaxValue;
            foreach (var box in Engine.Live<BoxCollider>())
            {
                Vector3 c = box.transform.position, s = box.transform.lossyScale;
                float near = 0, far = float.MaxValue;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                // The box is axis-aligned and exactly its lossy scale in size, whereas a Unity
                // BoxCollider turns with its object and has its own center and size.
                float[] lo = { c.x - Math.Abs(s.x) / 2, c.y - Math.Abs(s.y) / 2, c.z - Math.Abs(s.z) / 2 };
                float[] hi = { c.x + Math.Abs(s.x) / 2, c.y + Math.Abs(s.y) / 2, c.z + Math.Abs(s.z) / 2 };
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) near = float.MaxValue; continue; }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                // near starts at 0, so a ray that begins inside a box hits it at distance 0;
                // Unity's raycasts do not report colliders that contain the ray's origin.
                if (near <= far && near < best) { best = near; hit = new RaycastHit { collider = box, distance = near }; }
            }
            return best < float.MaxValue;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // An unknown name makes a new shader, so this never returns null; Unity returns null
            // for a shader it cannot find.
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    /// <summary>Keeps what the scripts set, so that it can be read back.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly Dictionary<string, string> tags = new Dictionary<string, string>();
        readonly HashSet<string> keywords = new HashSet<string>();
        public Shader shader;
        public int renderQueue = 2000;

        public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }

        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetInt(string name, int value) { values[name] = value; }
        public void SetColor(string name, Color value) { values[name] = value; }
        public void SetTexture(string name, Texture value) { values[name] = value; }
        public Color GetColor(string name) { return values.TryGetValue(name, out var v) ? (Color)v : default; }
        public Texture GetTexture(string name) { return values.TryGetValue(name, out var v) ? v as Texture : null; }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
        public void SetOverrideTag(string tag, string value) { tags[tag] = value; }
        public bool SetPass(int pass) { return true; }
    }

    public class Texture : Object
    {
        static int nextId = 1;
        readonly int id = nextId++;
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public int GetNativeTextureID() { return id; }
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width; this.height = height;
            pixels = new Color32[width * height];
        }

        /// <summary>Copies a part of the screen, which the stand-in renderer leaves blank (black).</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                    pixels[(destY + y) * width + destX + x] = new Color32(0, 0, 0, 255);
        }

        public byte[] EncodeToJPG(int quality = 75)
        {
            var rgb = new byte[width * height * 3];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var p = pixels[(height - 1 - y) * width + x];
                    int i = (y * width + x) * 3;
                    rgb[i] = p.r; rgb[i + 1] = p.g; rgb[i + 2] = p.b;
                }
            using var stream = new MemoryStream();
            new ImageWriter().WriteJpg(rgb, width, height, ColorComponents.RedGreenBlue, stream, quality);
            return stream.ToArray();
        }

        /// <summary>
        /// Both do nothing here; in Unity, Apply uploads pixel changes to the GPU and Compress
        /// converts the texture to a compressed format.
        /// </summary>
        public void Compress(bool highQuality) { }
        public void Apply() { }

        /// <summary>A texture from a bundle's PNG: its size is read from the PNG header.</summary>
        internal static Texture2D FromImage(string name, byte[] data)
        {
            bool png = data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            int w = png ? data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19] : 1;
            int h = png ? data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23] : 1;
            return new Texture2D(w, h) { name = name };
        }
    }

    public enum TextureFormat
    {
        Alpha8 = 1, ARGB4444, RGB24, RGBA32, ARGB32, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14,
        RHalf, RGHalf, RGBAHalf, RFloat, RGFloat, RGBAFloat, YUY2 = 21,
        PVRTC_RGB2 = 30, PVRTC_RGBA2, PVRTC_RGB4, PVRTC_RGBA4, ETC_RGB4, ATC_RGB4, ATC_RGBA8,
        EAC_R = 41, EAC_R_SIGNED, EAC_RG, EAC_RG_SIGNED, ETC2_RGB, ETC2_RGBA1, ETC2_RGBA8,
        ASTC_RGB_4x4, ASTC_RGB_5x5, ASTC_RGB_6x6, ASTC_RGB_8x8, ASTC_RGB_10x10, ASTC_RGB_12x12,
        ASTC_RGBA_4x4, ASTC_RGBA_5x5, ASTC_RGBA_6x6, ASTC_RGBA_8x8, ASTC_RGBA_10x10, ASTC_RGBA_12x12,
        ETC_RGB4_3DS, ETC_RGBA8_3DS
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    /// <summary>One front-facing camera of the size asked for; a new (grey) frame every frame while playing.</summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "front", isFrontFacing = true } }; } }
        public bool isPlaying { get; private set; }
        public bool didUpdateThisFrame { get { return isPlaying; } }
        public int videoRotationAngle { get { return 0; } }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            width = requestedWidth; height = requestedHeight; name = deviceName;
        }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        public Color32[] GetPixels32(Color32[] colors)
        {
            // A null array throws here, while Unity allocates one when none is given; the grey
            // fill covers the array's length, whatever the camera size.
            for (int i = 0; i < colors.Length; i++) colors[i] = new Color32(128, 128, 128, 255);
            return colors;
        }
    }

    /// <summary>Records the lines drawn between Begin and End, with the camera that drew them.</summary>
    public static class GL
    {
        public const int LINES = 1;
        public static readonly List<(string camera, Vector3 from, Vector3 to)> Lines = new List<(string, Vector3, Vector3)>();
        static readonly List<Vector3> vertices = new List<Vector3>();

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Color(Color c) { }
        /// <summary>
        /// The mode is ignored, and End always pairs vertices as lines, while Unity also draws
        /// modes such as TRIANGLES and QUADS.
        /// </summary>
        public static void Begin(int mode) { vertices.Clear(); }
        public static void Vertex(Vector3 v) { vertices.Add(v); }
        public static void End()
        {
            string cam = Camera.current == null ? null : Camera.current.name;
            for (int i = 0; i + 1 < vertices.Count; i += 2) Lines.Add((cam, vertices[i], vertices[i + 1]));
            vertices.Clear();
        }
    }

    public class GUIStyle { }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { Zero = 0, One = 1, DstColor = 2, SrcColor = 3, OneMinusDstColor = 4, SrcAlpha = 5, OneMinusSrcColor = 6, DstAlpha = 7, OneMinusDstAlpha = 8, SrcAlphaSaturate = 9, OneMinusSrcAlpha = 10 }
}
