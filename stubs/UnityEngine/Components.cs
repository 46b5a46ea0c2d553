// Stand-in for the engine's rendering, audio, animation, particle, camera and GUI components: they keep their state, nothing is drawn or heard; GUI fields take the host's typing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = Color.white };
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Texture mainTexture;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
        public void SetColor(string name, Color c) => colors[name] = c;
        public void SetTexture(string name, Texture t) { if (name == "_MainTex") mainTexture = t; else textures[name] = t; }
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : default;
        public void SetTextureOffset(string name, Vector2 v) => offsets[name] = v;
        internal Material Copy()
        {
            var m = new Material { name = name, mainTexture = mainTexture };
            foreach (var kv in colors) m.colors[kv.Key] = kv.Value;
            foreach (var kv in offsets) m.offsets[kv.Key] = kv.Value;
            return m;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// material gives back materials[0] itself, unlike Unity, which hands each renderer its own
        /// copy of the shared material on first access.
        /// </summary>
        public Material[] materials = { new Material() };
        public Material material { get => materials[0]; set => materials[0] = value; }
    }
    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) => Array.Resize(ref positions, count);
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public static class AudioListener { public static float volume = 1f; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        // Host: how many times the source was played.
        public int plays;
        /// <summary>
        /// A clip never finishes here: isPlaying stays true until Stop, whereas in Unity a
        /// non-looping clip stops by itself.
        /// </summary>
        public void Play() { isPlaying = true; plays++; }
        public void Stop() => isPlaying = false;
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public enum AnimationBlendMode { Blend, Additive }

    public class AnimationState
    {
        public string name;
        public WrapMode wrapMode;
        public AnimationBlendMode blendMode;
        public bool enabled;
        public int layer;
        public float speed = 1f, time, length = 1f, weight;
        public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
        internal AnimationState Copy() => (AnimationState)MemberwiseClone();
    }

    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        public System.Collections.IEnumerator GetEnumerator() => states.Values.ToList().GetEnumerator();
        // Not readonly: Instantiate gives the copy its own copies of the clips' states.
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public WrapMode wrapMode;
        public string playing;
        float startedAt;
        /// <summary>
        /// An unknown name creates a new state here, and Play accepts any name and returns true;
        /// Unity gives null and false for a clip the Animation lacks.
        /// </summary>
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState { name = name };
        public bool Play() => playing != null && Play(playing);
        public bool Play(string name) { playing = name; startedAt = Time.time; this[name].time = 0; return true; }
        /// <summary>
        /// CrossFade switches at once with no blending, and CrossFadeQueued drops the clip while
        /// another plays, where Unity queues it to start afterwards.
        /// </summary>
        public void CrossFade(string name) => Play(name);
        public void CrossFade(string name, float fadeLength) => Play(name);
        public void CrossFadeQueued(string name) { if (!isPlaying) Play(name); }
        public void Stop() => playing = null;
        public void Stop(string name) { if (playing == name) playing = null; }
        public void Rewind(string name) { this[name].time = 0; if (playing == name) startedAt = Time.time; }
        public bool IsPlaying(string name)
        {
            if (playing != name) return false;
            var s = this[name];
            var mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
            return mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || (Time.time - startedAt) * Math.Abs(s.speed) < s.length;
        }
        public bool isPlaying => playing != null && IsPlaying(playing);
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true, isPlaying = true;
        public float emissionRate = 10f, startLifetime = 5f;
        public Color startColor = Color.white;
        // Host: particles emitted since the last Clear.
        public int particleCount;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Clear() => particleCount = 0;
        /// <summary>
        /// particleCount only grows until Clear, since particles never expire here, unlike Unity,
        /// where it counts live particles.
        /// </summary>
        public void Emit(int count) => particleCount += count;
        public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color color) => particleCount++;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public int particleCount;
        public void ClearParticles() => particleCount = 0;
    }

    public class GUIElement : Behaviour
    {
        public bool HitTest(Vector3 screenPosition) => HitTest(screenPosition, null);
        public bool HitTest(Vector3 screenPosition, Camera camera) => ScreenRect(camera ? camera.pixelRect : new Rect(0, 0, Screen.width, Screen.height)).Contains(new Vector2(screenPosition.x, screenPosition.y));
        /// <summary>
        /// A bare GUIElement such as GUIText has an empty rect here, so HitTest never hits it;
        /// Unity tests GUIText against its text's bounds.
        /// </summary>
        internal virtual Rect ScreenRect(Rect view) => new Rect(view.x + transform.position.x * view.width, view.y + transform.position.y * view.height, 0, 0);
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
        internal override Rect ScreenRect(Rect view)
        {
            var p = transform.position;
            // Only pixelInset sizes the rect here; Unity also adds the transform's scale times the
            // screen size.
            return new Rect(view.x + p.x * view.width + pixelInset.x, view.y + p.y * view.height + pixelInset.y, pixelInset.width, pixelInset.height);
        }
    }

    public class GUIText : GUIElement
    {
        public string text = "";
        public Material material = new Material();
    }

    public static class GUI
    {
        // Fields are told apart by their order in the frame's OnGUI calls; -1: none has the focus.
        static int next, focused = -1;
        internal static void BeginFrame() => next = 0;
        internal static void Reset() => focused = -1;

        public static string TextField(Rect position, string text) => Field(position, text, int.MaxValue);
        public static string PasswordField(Rect position, string password, char maskChar, int maxLength) => Field(position, password, maxLength);

        // A mouse press inside the field (y from the top of the screen) focuses it; the focused field takes the frame's typing.
        static string Field(Rect position, string text, int maxLength)
        {
            int id = next++;
            var m = Input.mousePosition;
            if (Input.GetMouseButtonDown(0) && position.Contains(new Vector2(m.x, Screen.height - m.y))) focused = id;
            if (focused != id) return text;
            foreach (var c in Input.inputString) text = c == '\b' ? text.Substring(0, Math.Max(0, text.Length - 1)) : text + c;
            return text.Length > maxLength ? text.Substring(0, maxLength) : text;
        }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float fov { get => fieldOfView; set => fieldOfView = value; }
        public Rect rect = new Rect(0, 0, 1, 1);
        /// <summary>
        /// Any camera on the tagged object is returned, even a disabled one; Unity's Camera.main
        /// returns only an enabled camera.
        /// </summary>
        public static Camera main { get { var g = GameObject.FindWithTag("MainCamera"); return g ? g.camera : null; } }
        public float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);

        // The camera-space direction through a screen point, on the plane one unit ahead.
        Vector3 ViewDirection(Vector3 p)
        {
            var r = pixelRect;
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = (p.x - r.x) / r.width * 2 - 1, ny = (p.y - r.y) / r.height * 2 - 1;
            return new Vector3(nx * tan * aspect, ny * tan, 1);
        }
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * ViewDirection(position));
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * (ViewDirection(position) * position.z);
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var r = pixelRect;
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (local.z == 0) return new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
            float nx = local.x / (local.z * tan * aspect), ny = local.y / (local.z * tan);
            return new Vector3(r.x + (nx + 1) / 2 * r.width, r.y + (ny + 1) / 2 * r.height, local.z);
        }
    }
}
