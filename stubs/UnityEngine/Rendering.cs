// Stand-in for UnityEngine's rendering types (not Unity's code): they hold their values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Values are only held; Camera.main walks FindObjectsOfType, Shader.Find caches by name,
    /// Material keeps a property dictionary, and Texture2D only reads a size.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// A new Camera starts orthographic here, whereas a new Unity camera starts in perspective.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        // The first enabled camera tagged "MainCamera" among active objects, as in Unity.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType(typeof(Camera)))
                    if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        Material mat;
        /// <summary>
        /// Unity's getter copies the shared material into a new instance; here it returns
        /// sharedMaterial itself, or a new blank Material if none is set.
        /// </summary>
        public Material material { get => mat ?? (mat = new Material()); set => mat = value; }
        public Material sharedMaterial { get => mat; set => mat = value; }
    }

    public class MeshRenderer : Renderer { }
    public class ParticleRenderer : Renderer { }

    public class MeshFilter : Component
    {
        /// <summary>
        /// Unity's getter copies sharedMesh; here both are one object.
        /// </summary>
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public Color[] colors { get; set; } = new Color[0];
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
        // Every shader name is found; the same name gives the same Shader.
        public static Shader Find(string name)
        {
            // Unity's Shader.Find returns null for a name it does not know.
            if (!known.TryGetValue(name, out Shader s)) known[name] = s = new Shader { name = name };
            return s;
        }
        public static void WarmupAllShaders() { }
    }

    // A material has the properties it holds: _MainTex and _Color from the start, others once set.
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object> { ["_MainTex"] = null, ["_Color"] = Color.white };
        public Shader shader { get; set; }
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; mainTextureOffset = source.mainTextureOffset;
            props = new Dictionary<string, object>(source.props);
        }
        public bool HasProperty(string propertyName) => props.ContainsKey(propertyName);
        public void SetTexture(string propertyName, Texture texture) => props[propertyName] = texture;
        public Texture GetTexture(string propertyName) => props.TryGetValue(propertyName, out object v) ? v as Texture : null;
        public void SetFloat(string propertyName, float value) => props[propertyName] = value;
        public float GetFloat(string propertyName) => props.TryGetValue(propertyName, out object v) && v is float f ? f : 0f;
        public void SetColor(string propertyName, Color value) => props[propertyName] = value;
        public Color GetColor(string propertyName) => props.TryGetValue(propertyName, out object v) && v is Color c ? c : new Color(0, 0, 0, 0);
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // Reads the size from a PNG or JPEG header; other data gives 1x1. No pixels are kept.
        public bool LoadImage(byte[] data)
        {
            int w = 1, h = 1;
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            { w = BigEndian(data, 16, 4); h = BigEndian(data, 20, 4); }
            else if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length;)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    byte m = data[i + 1];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) { h = BigEndian(data, i + 5, 2); w = BigEndian(data, i + 7, 2); break; }
                    if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7) || m == 0xFF) { i += m == 0xFF ? 1 : 2; continue; }
                    i += 2 + BigEndian(data, i + 2, 2);
                }
            }
            width = Math.Max(w, 1); height = Math.Max(h, 1);
            // Unity returns false for data it cannot decode; this always returns true.
            return true;
        }
        static int BigEndian(byte[] d, int at, int n) { int v = 0; for (int i = 0; i < n; i++) v = (v << 8) | d[at + i]; return v; }
    }

    public class Font : Object { }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public float minEnergy { get; set; } = 3f;
        public float maxEnergy { get; set; } = 3f;
        public Vector3 localVelocity { get; set; }
        public Vector3 worldVelocity { get; set; }
        public void Simulate(float deltaTime) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }
}
