// Stand-in for the Unity engine's rendering types (textures, materials, shaders, meshes, cameras, renderers,
// lights, layers, gizmos). With no screen they hold their values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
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
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        DXT1 = 10,
        DXT5 = 12,
        RGBA4444 = 13,
        BGRA32 = 14,
        PVRTC_RGB2 = 30,
        PVRTC_RGBA2 = 31,
        PVRTC_RGB4 = 32,
        PVRTC_RGBA4 = 33,
        ETC_RGB4 = 34,
        ATC_RGB4 = 35,
        ATC_RGBA8 = 36
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        RGB565 = 4,
        ARGB4444 = 5,
        ARGB1555 = 6,
        Default = 7
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public enum LightType
    {
        Spot = 0,
        Directional = 1,
        Point = 2,
        Area = 3
    }

    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        TwoSided = 2,
        ShadowsOnly = 3
    }

    public class Texture : Object
    {
        internal int m_Width = 2;
        internal int m_Height = 2;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public int anisoLevel { get; set; } = 1;
        public TextureWrapMode wrapMode { get; set; }
        public float mipMapBias { get; set; }
        public Vector2 texelSize { get { return new Vector2(1f / m_Width, 1f / m_Height); } }

        public IntPtr GetNativeTexturePtr()
        {
            // This always gives IntPtr.Zero because no texture lives on a graphics device. Unity
            // returns the texture's native handle.
            return IntPtr.Zero;
        }
    }

    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;
        internal byte[] m_SourcePng;
        TextureFormat m_Format = TextureFormat.RGBA32;
        bool m_MipMap;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = width < 1 ? 1 : width;
            m_Height = height < 1 ? 1 : height;
            m_Format = format;
            m_MipMap = mipmap;
            m_Pixels = new Color[m_Width * m_Height];
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap)
        {
        }

        internal Texture2D() : this(2, 2)
        {
        }

        public TextureFormat format { get { return m_Format; } }
        public int mipmapCount { get { return m_MipMap ? 1 + (int)Math.Floor(Math.Log(Math.Max(m_Width, m_Height), 2)) : 1; } }

        /// <summary>
        /// Each read builds a new 4x4 texture. Unity hands back one shared built-in texture.
        /// </summary>
        public static Texture2D whiteTexture
        {
            get
            {
                Texture2D t = new Texture2D(4, 4);
                t.SetPixels(Filled(16, Color.white));
                return t;
            }
        }

        public static Texture2D blackTexture
        {
            get
            {
                Texture2D t = new Texture2D(4, 4);
                t.SetPixels(Filled(16, Color.black));
                return t;
            }
        }

        static Color[] Filled(int n, Color c)
        {
            Color[] a = new Color[n];
            for (int i = 0; i < n; i++)
            {
                a[i] = c;
            }
            return a;
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped to the edge, whatever wrapMode holds.
            // Unity clamps or repeats them according to the wrap mode.
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }

        public Color GetPixelBilinear(float u, float v)
        {
            // Nothing is filtered, so u and v pick one pixel: u 0.6 on width 4 gives x 2. Unity
            // blends the nearest pixels.
            return GetPixel((int)(u * m_Width), (int)(v * m_Height));
        }

        public void SetPixel(int x, int y, Color color)
        {
            m_SourcePng = null;
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
            {
                m_Pixels[y * m_Width + x] = color;
            }
        }

        public Color[] GetPixels()
        {
            return (Color[])m_Pixels.Clone();
        }

        public Color[] GetPixels(int miplevel)
        {
            // The mip level is ignored and the full-size pixels come back. Unity returns that
            // level's smaller array.
            return GetPixels();
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    result[j * blockWidth + i] = GetPixel(x + i, y + j);
                }
            }
            return result;
        }

        public Color32[] GetPixels32()
        {
            Color32[] result = new Color32[m_Pixels.Length];
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                result[i] = m_Pixels[i];
            }
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            m_SourcePng = null;
            if (colors != null)
            {
                Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length));
            }
        }

        public void SetPixels(Color[] colors, int miplevel)
        {
            SetPixels(colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
                }
            }
        }

        public void SetPixels32(Color32[] colors)
        {
            m_SourcePng = null;
            if (colors == null)
            {
                return;
            }
            for (int i = 0; i < colors.Length && i < m_Pixels.Length; i++)
            {
                m_Pixels[i] = colors[i];
            }
        }

        /// <summary>
        /// The Apply overloads do nothing because the pixels live only in this array. In Unity they
        /// upload the changes to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        public bool Resize(int width, int height)
        {
            m_SourcePng = null;
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
            return true;
        }

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            m_Format = format;
            m_MipMap = hasMipMap;
            return Resize(width, height);
        }

        /// <summary>
        /// This does nothing. Unity converts the texture to a compressed format.
        /// </summary>
        public void Compress(bool highQuality)
        {
        }

        // Nothing is on screen: the pixels read are blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            SetPixels(destX, destY, (int)source.width, (int)source.height, new Color[(int)source.width * (int)source.height]);
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            ReadPixels(source, destX, destY);
        }

        // Reads the size from a PNG header; the picture itself is not decoded.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24)
            {
                return false;
            }
            if (data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                Resize((data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19], (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23]);
                m_SourcePng = (byte[])data.Clone();
                return true;
            }
            // A JPEG header gives true but leaves the size and pixels as they were. Unity decodes
            // the JPEG and resizes the texture.
            return data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8;
        }

        // A loaded PNG that was not changed gives its own bytes back; otherwise the pixels are encoded.
        public byte[] EncodeToPNG()
        {
            return m_SourcePng != null ? (byte[])m_SourcePng.Clone() : Images.EncodePng(m_Width, m_Height, GetPixels32());
        }

        public byte[] EncodeToJPG()
        {
            // This returns PNG bytes and ignores quality. Unity returns JPEG-encoded data.
            return EncodeToPNG();
        }

        public byte[] EncodeToJPG(int quality)
        {
            return EncodeToPNG();
        }
    }

    public class RenderTexture : Texture
    {
        static RenderTexture s_Active;

        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth)
        {
            this.format = format;
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool isPowerOfTwo { get; set; }
        public int antiAliasing { get; set; } = 1;

        public static RenderTexture active
        {
            get { return s_Active; }
            set { s_Active = value; }
        }

        /// <summary>
        /// Create, Release and IsCreated keep no state, so IsCreated is true even before Create. In
        /// Unity it is false until the texture is created.
        /// </summary>
        public bool Create()
        {
            return true;
        }

        public void Release()
        {
        }

        public bool IsCreated()
        {
            return true;
        }

        public static RenderTexture GetTemporary(int width, int height)
        {
            // Every call makes a new texture, and ReleaseTemporary does nothing. Unity pools
            // temporary textures and reuses them.
            return new RenderTexture(width, height, 0);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public sealed class Shader : Object
    {
        static Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        // Every shader name is known: the shader is a named placeholder.
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Shader shader;
            if (!s_Shaders.TryGetValue(name, out shader))
            {
                // An unknown name makes a shader and caches it, so asking for the same name again
                // gives the same object. Unity returns null for a shader it can't find.
                shader = new Shader();
                shader.name = name;
                s_Shaders[name] = shader;
            }
            return shader;
        }

        /// <summary>
        /// isSupported and renderQueue are fixed values here. In Unity they come from the shader's
        /// code and tags.
        /// </summary>
        public bool isSupported { get { return true; } }
        public int renderQueue { get { return 2000; } }
        public int maximumLOD { get; set; }

        public static int PropertyToID(string name)
        {
            // Ids come from the string's hash, so two names can share one. Unity gives each
            // property name its own id.
            return name == null ? 0 : name.GetHashCode();
        }

        /// <summary>
        /// The global setters store nothing, so no material can read these values back.
        /// </summary>
        public static void SetGlobalColor(string propertyName, Color color)
        {
        }

        public static void SetGlobalFloat(string propertyName, float value)
        {
        }

        public static void SetGlobalTexture(string propertyName, Texture tex)
        {
        }

        public static void SetGlobalVector(string propertyName, Vector4 vec)
        {
        }
    }

    public class Material : Object
    {
        Dictionary<string, object> m_Properties = new Dictionary<string, object>();
        Shader m_Shader;
        int m_RenderQueue = -1;

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Material(Material source)
        {
            if (source != null)
            {
                m_Shader = source.m_Shader;
                m_Properties = new Dictionary<string, object>(source.m_Properties);
                m_RenderQueue = source.m_RenderQueue;
                name = source.name;
            }
        }

        public Material(string contents)
        {
            // The contents string is ignored and the Diffuse placeholder is used. Unity builds the
            // shader from that text.
            m_Shader = Shader.Find("Diffuse");
        }

        internal Material()
        {
            m_Shader = Shader.Find("Diffuse");
        }

        internal override Object CloneAsset()
        {
            Material copy = (Material)base.CloneAsset();
            copy.m_Properties = new Dictionary<string, object>(m_Properties);
            return copy;
        }

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

        public int renderQueue
        {
            get { return m_RenderQueue < 0 && m_Shader != null ? m_Shader.renderQueue : m_RenderQueue; }
            set { m_RenderQueue = value; }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        public int passCount { get { return 1; } }
        public string[] shaderKeywords { get; set; } = new string[0];

        T Get<T>(string key, T fallback)
        {
            object v;
            return m_Properties.TryGetValue(key, out v) && v is T ? (T)v : fallback;
        }

        /// <summary>
        /// _Color and _MainTex always count as present, whatever the shader. In Unity the shader
        /// decides which properties exist.
        /// </summary>
        public bool HasProperty(string propertyName) { return m_Properties.ContainsKey(propertyName) || propertyName == "_Color" || propertyName == "_MainTex"; }
        public Color GetColor(string propertyName) { return Get("c" + propertyName, Color.white); }
        public void SetColor(string propertyName, Color color) { m_Properties["c" + propertyName] = color; }
        public float GetFloat(string propertyName) { return Get("f" + propertyName, 0f); }
        public void SetFloat(string propertyName, float value) { m_Properties["f" + propertyName] = value; }
        public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
        public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
        public Vector4 GetVector(string propertyName) { return Get("v" + propertyName, Vector4.zero); }
        public void SetVector(string propertyName, Vector4 vector) { m_Properties["v" + propertyName] = vector; }
        public Texture GetTexture(string propertyName) { return Get<Texture>("t" + propertyName, null); }
        public void SetTexture(string propertyName, Texture texture) { m_Properties["t" + propertyName] = texture; }
        public Vector2 GetTextureOffset(string propertyName) { return Get("o" + propertyName, Vector2.zero); }
        public void SetTextureOffset(string propertyName, Vector2 offset) { m_Properties["o" + propertyName] = offset; }
        public Vector2 GetTextureScale(string propertyName) { return Get("s" + propertyName, Vector2.one); }
        public void SetTextureScale(string propertyName, Vector2 scale) { m_Properties["s" + propertyName] = scale; }
        public void SetMatrix(string propertyName, Matrix4x4 matrix) { m_Properties["m" + propertyName] = matrix; }
        public Matrix4x4 GetMatrix(string propertyName) { return Get("m" + propertyName, Matrix4x4.identity); }
        /// <summary>
        /// Keywords are not recorded, so shaderKeywords never changes. In Unity, EnableKeyword adds
        /// the keyword to that list.
        /// </summary>
        public void EnableKeyword(string keyword) { }
        public void DisableKeyword(string keyword) { }
        /// <summary>
        /// This always returns true, and passCount is fixed at 1. In Unity both depend on the
        /// shader.
        /// </summary>
        public bool SetPass(int pass) { return true; }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat != null)
            {
                m_Properties = new Dictionary<string, object>(mat.m_Properties);
            }
        }
    }

    public sealed class Mesh : Object
    {
        /// <summary>
        /// These arrays are handed out as stored, so changing an element read from vertices changes
        /// the mesh. Unity's getters return copies.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public int[] triangles { get; set; } = new int[0];
        public int subMeshCount { get; set; } = 1;
        public Bounds bounds { get; set; }
        public int vertexCount { get { return vertices.Length; } }

        public void Clear() { Clear(true); }

        /// <summary>
        /// The flag is ignored, and tangents, uv2 and colors32 are kept. Unity's Clear drops all
        /// vertex data and triangles.
        /// </summary>
        public void Clear(bool keepVertexLayout)
        {
            vertices = new Vector3[0];
            normals = new Vector3[0];
            uv = new Vector2[0];
            colors = new Color[0];
            triangles = new int[0];
        }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices)
            {
                b.Encapsulate(v);
            }
            bounds = b;
        }

        /// <summary>
        /// RecalculateNormals leaves normals as they were. Unity computes them from the triangles.
        /// </summary>
        public void RecalculateNormals() { }
        public void Optimize() { }
        public void MarkDynamic() { }
        /// <summary>
        /// The submesh index is ignored, so every submesh shares the one triangles array. Unity
        /// keeps a separate index list for each submesh.
        /// </summary>
        public int[] GetTriangles(int submesh) { return triangles; }
        public void SetTriangles(int[] triangles, int submesh) { this.triangles = triangles; }
        public int[] GetIndices(int submesh) { return triangles; }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField]
        Mesh m_Mesh;

        public Mesh mesh
        {
            // Here mesh and sharedMesh return the same object, so edits through either change
            // both. Unity's mesh getter gives this filter its own copy of the shared mesh on first
            // use.
            get
            {
                if (m_Mesh == null)
                {
                    m_Mesh = new Mesh();
                }
                return m_Mesh;
            }
            set { m_Mesh = value; }
        }

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    public class Renderer : Component
    {
        [SerializeField]
        bool m_Enabled = true;
        [SerializeField]
        Material[] m_Materials = new Material[0];
        bool m_Instanced;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isVisible
        {
            // This is true whenever the renderer is enabled and active. In Unity it means some
            // camera is seeing the renderer.
            get { return m_Enabled && gameObject.activeInHierarchy; }
        }

        // The material of this renderer alone: the shared one is copied on first use, as the engine does.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[] { new Material(Shader.Find("Diffuse")) };
                    m_Instanced = true;
                }
                else if (!m_Instanced)
                {
                    InstanceMaterials();
                }
                return m_Materials[0];
            }
            set { sharedMaterial = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length == 0 ? null : m_Materials[0]; }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[] { value };
                }
                else
                {
                    m_Materials[0] = value;
                }
                m_Instanced = false;
            }
        }

        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    InstanceMaterials();
                }
                return (Material[])m_Materials.Clone();
            }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
                m_Instanced = true;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
                m_Instanced = false;
            }
        }

        void InstanceMaterials()
        {
            for (int i = 0; i < m_Materials.Length; i++)
            {
                if (m_Materials[i] != null)
                {
                    m_Materials[i] = new Material(m_Materials[i]);
                }
            }
            m_Instanced = true;
        }

        public Bounds bounds
        {
            // The box has zero size at the transform's position. Unity gives the world-space box
            // around the rendered geometry.
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        public bool castShadows { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; }
        public bool receiveShadows { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int lightmapIndex { get; set; } = -1;
        public bool useLightProbes { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
    }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace { get; set; } = true;

        public void SetVertexCount(int count) { }
        public void SetPosition(int index, Vector3 position) { }
        public void SetWidth(float start, float end) { }
        public void SetColors(Color start, Color end) { }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool autodestruct { get; set; }
    }

    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

        public Vector3 GetPoint(float distance)
        {
            return m_Origin + m_Direction * distance;
        }

        public override string ToString()
        {
            return "Origin: " + m_Origin + ", Dir: " + m_Direction;
        }
    }

    public sealed class Camera : Behaviour
    {
        static List<Camera> s_Cameras = new List<Camera>();

        public Camera()
        {
            s_Cameras.Add(this);
        }

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;
        public int eventMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture;
        public bool useOcclusionCulling = true;
        public bool hdr;
        public float[] layerCullDistances = new float[32];

        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras)
                {
                    if (c.gameObject.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public static Camera current
        {
            // This always gives main. In Unity, current is the camera now rendering and null
            // outside rendering.
            get { return main; }
        }

        public static Camera[] allCameras
        {
            get
            {
                s_Cameras.RemoveAll(c => c.m_Destroyed);
                List<Camera> active = new List<Camera>();
                foreach (Camera c in s_Cameras)
                {
                    if ((object)c.gameObject != null && c.isActiveAndEnabled)
                    {
                        active.Add(c);
                    }
                }
                return active.ToArray();
            }
        }

        public static int allCamerasCount
        {
            get { return allCameras.Length; }
        }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }

        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }

        public float aspect
        {
            get { return pixelHeight == 0f ? 1f : pixelWidth / pixelHeight; }
            // The setter ignores the value, so aspect always follows pixelRect. In Unity a set
            // aspect holds until ResetAspect.
            set { }
        }

        public Vector3 velocity { get { return Vector3.zero; } }

        // Simple pinhole projection of the camera's transform onto the pixel rect.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            Rect r = pixelRect;
            if (orthographic)
            {
                float h = orthographicSize;
                float w = h * aspect;
                return new Vector3(r.x + (local.x / w + 1f) * 0.5f * r.width, r.y + (local.y / h + 1f) * 0.5f * r.height, local.z);
            }
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = local.z == 0f ? 1e-5f : local.z;
            float nx = local.x / (z * t * aspect);
            float ny = local.y / (z * t);
            return new Vector3(r.x + (nx + 1f) * 0.5f * r.width, r.y + (ny + 1f) * 0.5f * r.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            float nx = r.width == 0f ? 0f : (position.x - r.x) / r.width * 2f - 1f;
            float ny = r.height == 0f ? 0f : (position.y - r.y) / r.height * 2f - 1f;
            Vector3 local;
            if (orthographic)
            {
                local = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, position.z);
            }
            else
            {
                float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                local = new Vector3(nx * position.z * t * aspect, ny * position.z * t, position.z);
            }
            return transform.TransformPoint(local);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.width == 0f ? 0f : (s.x - r.x) / r.width, r.height == 0f ? 0f : (s.y - r.y) / r.height, s.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return ScreenToWorldPoint(new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width == 0f ? 0f : (position.x - r.x) / r.width, r.height == 0f ? 0f : (position.y - r.y) / r.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 origin = orthographic ? near : transform.position;
            return new Ray(origin, orthographic ? transform.forward : near - origin);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            return ScreenPointToRay(ViewportToScreenPoint(position));
        }

        public void Render()
        {
        }

        public void ResetAspect()
        {
        }

        public void SetReplacementShader(Shader shader, string replacementTag)
        {
        }

        public void ResetReplacementShader()
        {
        }
    }

    public sealed class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
        public float spotAngle = 30f;
        public int cullingMask = -1;
    }

    public sealed class Skybox : Behaviour
    {
        public Material material;
    }

    public sealed class Projector : Behaviour
    {
        public Material material;
        public float nearClipPlane = 0.1f;
        public float farClipPlane = 100f;
        public float fieldOfView = 30f;
        public float orthographicSize = 2f;
        public bool orthographic;
        public int ignoreLayers;
    }

    public sealed class Flare : Object
    {
    }

    public sealed class LensFlare : Behaviour
    {
        public Flare flare;
        public float brightness = 1f;
        public Color color = Color.white;
    }

    public struct LayerMask
    {
        // Unity's built-in layers, then the project's own from 8 on (its tag manager is not in the repo).
        static readonly string[] s_Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Camera_0", "Car", "Collider", "Enemy", "NetPlayer", "Npc", "Player", "Props",
            "Road", "SceneMainUI", "SmallMap", "", "", "", "", "",
            "", "", "", "", "", "", "", ""
        };

        int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = new LayerMask();
            mask.m_Mask = intVal;
            return mask;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < s_Names.Length ? s_Names[layer] : "";
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            return Array.IndexOf(s_Names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    public sealed class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawRay(Ray r) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }

    public sealed class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void DrawTexture(Rect screenRect, Texture texture) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
    }

    public sealed class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static int antiAliasing { get; set; }
        public static int masterTextureLimit { get; set; }
        public static int pixelLightCount { get; set; } = 4;
        public static float shadowDistance { get; set; } = 150f;
        public static float lodBias { get; set; } = 1f;
        public static int GetQualityLevel() { return s_Level; }
        public static void SetQualityLevel(int index) { s_Level = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = index; }
        public static string[] names { get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
        static int s_Level = 3;
    }

    public sealed class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Material skybox { get; set; }
    }
}
