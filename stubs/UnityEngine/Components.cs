// Stand-in for the Unity engine: plain components that keep the state the game sets and reads back: Animator,
// AudioSource, ParticleSystem, renderers and materials, Camera, Light, textures, meshes. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Engine types here only keep state. An Animator stores parameters by name and one current
    /// state whose normalized time Tick advances, calling the StateMachineBehaviours listed under
    /// that state's name on enter, update and exit. An AudioSource reports playing from
    /// Time.unscaledTime and its clip's length. A Renderer copies its materials on the first read
    /// of material or materials. A Camera maps screen and world points from its transform, field of
    /// view and the Screen size.
    /// </summary>
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float normalizedTime { get; internal set; }
        public float speed { get; internal set; }
        /// <summary>
        /// Fixed at 1 here, so a play lasts one second at speed 1; Unity gives the state's length
        /// in seconds.
        /// </summary>
        public float length { get { return 1f; } }
        /// <summary>Matches the state's name, or its path "Layer.State".</summary>
        public bool IsName(string name)
        {
            return m_Name != null && (m_Name == name || m_Name.EndsWith("." + name) || name.EndsWith("." + m_Name) && !m_Name.Contains("."));
        }
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    /// <summary>Parameters by name, the state played last and its time (one second a play), and the state behaviours of its controller.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        AnimatorStateInfo m_State = new AnimatorStateInfo { m_Name = "Default", speed = 1 };
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        /// <summary>The controller's StateMachineBehaviours, by the state they sit on: told when it is entered, updated and left.</summary>
        public readonly Dictionary<string, List<StateMachineBehaviour>> behaviours = new Dictionary<string, List<StateMachineBehaviour>>();
        /// <summary>The controller's default state, entered when the object is activated.</summary>
        public string defaultState = "Default";

        public static int StringToHash(string name) { int h = 17; foreach (char c in name ?? "") h = h * 31 + c; return h; }
        public void SetBool(string name, bool v) { m_Params[name] = v; }
        public bool GetBool(string name) { object v; return m_Params.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int v) { m_Params[name] = v; }
        public int GetInteger(string name) { object v; return m_Params.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        public void SetFloat(string name, float v) { m_Params[name] = v; }
        public float GetFloat(string name) { object v; return m_Params.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        /// <summary>
        /// A trigger stays set until ResetTrigger, since no transition consumes it here; Unity
        /// resets a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { m_Params[name] = true; }
        public void ResetTrigger(string name) { m_Params[name] = false; }
        public void Play(string state) { Play(state, -1, 0f); }
        public void Play(string state, int layer) { Play(state, layer, 0f); }
        /// <summary>
        /// The layer is ignored: there is one state for all layers, unlike Unity, which keeps a
        /// state per layer.
        /// </summary>
        public void Play(string state, int layer, float normalizedTime)
        {
            foreach (StateMachineBehaviour b in Behaviours()) b.OnStateExit(this, m_State, 0);
            Enter(state, normalizedTime);
        }
        internal void Enter(string state, float normalizedTime)
        {
            m_State = new AnimatorStateInfo { m_Name = state, normalizedTime = normalizedTime, speed = 1 };
            foreach (StateMachineBehaviour b in Behaviours()) b.OnStateEnter(this, m_State, 0);
        }
        StateMachineBehaviour[] Behaviours()
        {
            List<StateMachineBehaviour> list;
            return behaviours.TryGetValue(m_State.m_Name, out list) ? list.ToArray() : new StateMachineBehaviour[0];
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return m_State; }
        internal void Tick(float dt)
        {
            m_State.normalizedTime += dt * speed / m_State.length;
            foreach (StateMachineBehaviour b in Behaviours()) b.OnStateUpdate(this, m_State, 0);
        }
    }

    /// <summary>The legacy animation component: the clip played last.</summary>
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Always returns true, and isPlaying stays true until Stop; Unity returns false when there
        /// is no clip and clears isPlaying when the clip ends.
        /// </summary>
        public bool Play() { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object { public float length { get; set; } = 1f; }

    /// <summary>Plays, pauses and stops; nothing is heard. A source plays by the engine's unscaled clock: one that loops until it is stopped,
    /// one that doesn't until its clip's length has played (without a clip, not at all). The sources started are kept for the host to show.</summary>
    public class AudioSource : Behaviour
    {
        bool m_Playing, m_Paused;
        float m_Time, m_StartedAt;
        /// <summary>The sources started since the host last cleared the list.</summary>
        public static readonly List<AudioSource> started = new List<AudioSource>();
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float time
        {
            get { return m_Playing ? Time.unscaledTime - m_StartedAt : m_Time; }
            set { m_Time = value; m_StartedAt = Time.unscaledTime - value; }
        }
        public bool isPlaying
        {
            get
            {
                if (m_Playing && !loop && (clip == null || time >= clip.length)) Stop();
                return m_Playing;
            }
        }
        public void Play() { time = 0; m_Playing = true; m_Paused = false; started.Add(this); }
        public void Stop() { m_Playing = m_Paused = false; time = 0; }
        /// <summary>Pauses a source that plays; UnPause resumes only a paused one, from where it was.</summary>
        public void Pause() { if (isPlaying) { m_Time = time; m_Paused = true; m_Playing = false; } }
        public void UnPause() { if (m_Paused) { time = m_Time; m_Playing = true; } m_Paused = false; }
    }

    /// <summary>The engine's master volume.</summary>
    public static class AudioListener { public static float volume { get; set; } = 1f; }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool enableEmission { get; set; } = true;
        public float emissionRate { get; set; } = 10f;
        public void Play() { isPlaying = true; isPaused = false; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Pause() { isPaused = true; }
        public void Clear() { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Never null here, since any name gives a new shader; Unity returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; }
    }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>
        /// Copies nothing; Unity reads the active render target's pixels into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        /// <summary>A blank image of the texture's size: the stand-in draws nothing.</summary>
        public byte[] EncodeToPNG() { return new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }; }
    }

    public struct RenderBuffer { }
    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public RenderBuffer colorBuffer { get { return new RenderBuffer(); } }
        public RenderBuffer depthBuffer { get { return new RenderBuffer(); } }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        /// <summary>
        /// Each call makes a new texture and ReleaseTemporary does nothing; Unity hands out and
        /// takes back pooled textures.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depth) { return new RenderTexture(width, height, depth); }
        public static RenderTexture GetTemporary(int width, int height, int depth, RenderTextureFormat format) { return new RenderTexture(width, height, depth, format); }
        public static void ReleaseTemporary(RenderTexture t) { }
        public void Release() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) { shader = source.shader; name = source.name; foreach (var p in source.m_Props) m_Props[p.Key] = p.Value; mainTexture = source.mainTexture; }
        public void SetFloat(string name, float v) { m_Props[name] = v; }
        public float GetFloat(string name) { object v; return m_Props.TryGetValue(name, out v) ? (float)v : 0f; }
        public void SetColor(string name, Color v) { m_Props[name] = v; }
        public Color GetColor(string name) { object v; return m_Props.TryGetValue(name, out v) ? (Color)v : Color.white; }
        public void SetVector(string name, Vector4 v) { m_Props[name] = v; }
        public void SetTexture(string name, Texture t) { m_Props[name] = t; }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        bool m_Instanced;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { m_Materials = new[] { value }; } }
        /// <summary>Reading `material(s)` gives this renderer its own copies, as the engine does.</summary>
        public Material material { get { return materials.Length > 0 ? m_Materials[0] : null; } set { m_Materials = new[] { value }; m_Instanced = true; } }
        public Material[] materials
        {
            get
            {
                if (!m_Instanced) { m_Materials = Array.ConvertAll(m_Materials, m => m == null ? null : new Material(m)); m_Instanced = true; }
                return m_Materials;
            }
            set { m_Materials = value; m_Instanced = true; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }
    public class MeshFilter : Component { public Mesh mesh { get; set; } public Mesh sharedMesh { get { return mesh; } set { mesh = value; } } }

    public class Light : Behaviour { public Color color { get; set; } = Color.white; public float intensity { get; set; } = 1f; }

    public class GUITexture : Behaviour { public Texture texture { get; set; } public Rect pixelInset { get; set; } }

    /// <summary>A perspective camera: the conversions between screen and world that the game calls.</summary>
    public class Camera : Behaviour
    {
        public static Camera main { get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go != null ? go.GetComponent<Camera>() : null; } }
        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture { get; set; }
        float m_Aspect = -1f;
        public float aspect { get { return m_Aspect > 0 ? m_Aspect : pixelWidth / (float)pixelHeight; } set { m_Aspect = value; } }
        float pixelWidth { get { return Screen.width * rect.width; } }
        float pixelHeight { get { return Screen.height * rect.height; } }
        Vector3 ViewDir(Vector3 screen)
        {
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float vx = (screen.x / pixelWidth * 2 - 1) * h * aspect, vy = (screen.y / pixelHeight * 2 - 1) * h;
            return new Vector3(vx, vy, 1);
        }
        public Ray ScreenPointToRay(Vector3 screen)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0)), transform.forward);
            return new Ray(transform.position, transform.TransformDirection(ViewDir(screen)));
        }
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            if (orthographic)
                return transform.TransformPoint(new Vector3((screen.x / pixelWidth * 2 - 1) * orthographicSize * aspect, (screen.y / pixelHeight * 2 - 1) * orthographicSize, screen.z));
            return transform.position + transform.TransformDirection(ViewDir(screen) * screen.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            if (orthographic)
                return new Vector3((v.x / (orthographicSize * aspect) + 1) / 2 * pixelWidth, (v.y / orthographicSize + 1) / 2 * pixelHeight, v.z);
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (Mathf.Abs(v.z) < 1e-6f) return new Vector3(0, 0, v.z);
            return new Vector3((v.x / v.z / (h * aspect) + 1) / 2 * pixelWidth, (v.y / v.z / h + 1) / 2 * pixelHeight, v.z);
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Draws nothing, so the destination is unchanged; Unity renders the source into it.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
        public static void Blit(Texture source, Material mat, int pass = -1) { }
        public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; }
        public static void SetRenderTarget(RenderBuffer color, RenderBuffer depth) { }
    }
    public static class GL { public static void Clear(bool clearDepth, bool clearColor, Color background) { } }

    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
    /// <summary>The software keyboard: there is none here, so it is not supported and opens nothing.</summary>
    public class TouchScreenKeyboard
    {
        public static bool isSupported { get { return false; } }
        public string text { get; set; } = "";
        public bool done { get; set; } = true;
        public bool wasCanceled { get; set; }
        public bool active { get; set; }
        /// <summary>
        /// Returns the given text with done already true, and nothing is shown; on a device,
        /// Unity's keyboard becomes done only when the user closes it.
        /// </summary>
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false)
        {
            return new TouchScreenKeyboard { text = text };
        }
    }
}
