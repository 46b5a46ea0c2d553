// Stand-in for the Unity player loop: the host side that builds scenes, steps frames, calls the message methods and clones objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this many seconds of unscaled time, so a run comes out the
        /// same each time; Unity measures each frame's real length instead.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal static List<GameObject> Scene = new List<GameObject>();
        internal static bool buildingAssets;
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        internal static string pendingLevel;
        static float fixedAccumulator;

        // Starts a fresh world: no objects, no scenes, no assets, time at zero and an empty save in its own file.
        public static void Reset(string prefsFile = null)
        {
            foreach (var go in Scene) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            Scene = new List<GameObject>();
            sceneBuilders.Clear();
            pendingDestroy.Clear();
            pendingLevel = null;
            fixedAccumulator = 0;
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Resources.Reset();
            Application.Reset();
            Physics.Reset();
            AndroidJNI.Reset();
            AudioListener.volume = 1f;
            Random.seed = 0;
            Debug.messages.Clear();
            Screen.Reset();
            PlayerPrefs.Open(prefsFile ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "playerprefs-" + Guid.NewGuid().ToString("N") + ".txt"));
        }

        public static void RegisterScene(string name, Action builder) => sceneBuilders[name] = builder;

        // Builds a prefab: objects made inside build are assets, outside the scene, until instantiated.
        public static GameObject Prefab(string name, Action<GameObject> build = null)
        {
            bool was = buildingAssets;
            buildingAssets = true;
            try { var go = new GameObject(name); build?.Invoke(go); return go; }
            finally { buildingAssets = was; }
        }

        public static void LoadLevelNow(string name)
        {
            foreach (var go in Scene.ToList())
                if (!go.keep && go.transform.parent == null) DestroyNow(go);
            Scene.RemoveAll(g => g.destroyed);
            Application.loadedLevelName = name;
            Application.loadedLevels.Add(name);
            // A name with no registered builder still clears the scene and is recorded as loaded,
            // which leaves the scene empty; Unity instead logs an error and keeps the current
            // scene.
            if (sceneBuilders.TryGetValue(name, out var build)) build();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void StepSeconds(float seconds) => Step((int)Math.Ceiling(seconds / FrameTime));

        static void Frame()
        {
            Time.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixed = true;
                foreach (var b in Live()) Call(b, "FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixed = false;
            }
            foreach (var b in Live()) Call(b, "Update");
            foreach (var b in Live().Where(b => b.coroutines.Count > 0))
                foreach (var c in b.coroutines.ToList())
                {
                    if (!c.done && b.gameObject.active && !b.destroyed) c.Step();
                    if (c.done) b.coroutines.Remove(c);
                }
            foreach (var b in Live()) Call(b, "LateUpdate");
            GUI.BeginFrame();
            foreach (var b in Live()) Call(b, "OnGUI");
            EndOfFrame();
            Input.EndFrame();
        }

        static IEnumerable<MonoBehaviour> Live() => Scene.ToList().Where(g => g.active && !g.destroyed)
            .SelectMany(g => g.Behaviours()).Where(b => b.started && b.enabled && !b.destroyed && b.gameObject.active);

        internal static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var todo = Scene.ToList().Where(g => g.active && !g.destroyed).SelectMany(g => g.Behaviours()).Where(b => !b.started && b.enabled).ToList();
                if (todo.Count == 0) return;
                foreach (var b in todo)
                {
                    if (b.started || b.destroyed || !b.enabled || !b.gameObject.active) continue;
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        static void EndOfFrame()
        {
            foreach (var d in pendingDestroy.Where(d => d.at <= Time.time).ToList())
            {
                pendingDestroy.Remove(d);
                if (d.obj is GameObject go) DestroyNow(go);
                else if (d.obj is Component c && !c.destroyed) DestroyComponent(c);
            }
            Scene.RemoveAll(g => g.destroyed);
            if (pendingLevel != null) { var l = pendingLevel; pendingLevel = null; LoadLevelNow(l); }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            // A prefab asset is skipped without any message, whereas Unity refuses to destroy an
            // asset and logs an error.
            if (obj is GameObject g && g.asset) return;
            pendingDestroy.Add((obj, Time.time + t));
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                b.StopAllCoroutines();
                if (b.enabled && c.gameObject.active) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var child in go.transform.Children().ToList()) DestroyNow(child.gameObject);
            foreach (var b in go.Behaviours())
            {
                b.StopAllCoroutines();
                if (go.active && b.enabled) Call(b, "OnDisable");
            }
            foreach (var b in go.Behaviours()) Call(b, "OnDestroy");
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            go.transform.DetachFromParent();
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                var found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name && !x.IsGenericMethod).ToList();
                m = found.FirstOrDefault(x => x.GetParameters().Length == args) ?? found.FirstOrDefault(x => x.GetParameters().Length <= 1);
            }
            return methods[(type, name, args)] = m;
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static bool Call(MonoBehaviour b, string name, object arg = null, bool withArg = false)
        {
            var m = FindMethod(b.GetType(), name, withArg ? 1 : 0);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { withArg ? Coerce(arg, ps[0].ParameterType) : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            object result;
            try { result = m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
            if (result is IEnumerator routine && !b.destroyed) b.Begin(routine, name);
            return true;
        }

        static object Coerce(object arg, Type t)
        {
            if (arg == null || t.IsInstanceOfType(arg)) return arg;
            if (arg is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) return Convert.ChangeType(arg, t);
            return arg;
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            if (go.destroyed || go.asset || !go.active) return false;
            bool any = false;
            foreach (var b in go.Behaviours())
                if (!b.destroyed) any |= Call(b, name, value, value != null);
            return any;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var srcGo = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>();
            var copy = CopyTree(srcGo, null, map);
            copy.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            Awaken(copy);
            return original is Component ? (Object)map[original] : copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            go.SetActiveFlag(src.active);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
            }
            if (parent != null) go.transform.AttachLocal(parent);
            foreach (var child in src.transform.Children()) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void Awaken(GameObject go)
        {
            if (go.active)
            {
                foreach (var b in go.Behaviours()) Wake(b);
                foreach (var b in go.Behaviours()) if (b.enabled && go.active) Call(b, "OnEnable");
            }
            foreach (var child in go.transform.Children().ToList()) Awaken(child.gameObject);
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            bool engineType = type.Assembly == typeof(Engine).Assembly;
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var x in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (x.IsInitOnly || x.IsNotSerialized && !engineType || x.FieldType == typeof(GameObject) && x.Name.Contains("gameObject")) continue;
                    bool own = t.Assembly == typeof(Engine).Assembly;
                    if (own ? x.Name == "destroyed" || x.Name == "started" || x.Name == "awoken" || x.Name == "coroutines" : !(x.IsPublic || x.IsDefined(typeof(SerializeField), false))) continue;
                    list.Add(x);
                }
            return fieldCache[type] = list.ToArray();
        }

        // As the engine's serializer does: a script's unset strings are "" and its unset arrays empty.
        internal static void InitSerialized(Component c)
        {
            if (!(c is MonoBehaviour) || c.GetType().Assembly == typeof(Engine).Assembly) return;
            foreach (var f in Fields(c.GetType()))
                if (f.GetValue(c) == null && (f.FieldType == typeof(string) || f.FieldType.IsArray))
                    f.SetValue(c, f.FieldType == typeof(string) ? "" : Array.CreateInstance(f.FieldType.GetElementType(), 0));
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Transform st) { ((Transform)dst).CopyPose(st); return; }
            // A field value is shared by reference unless Remap maps it or copies it. So a List, a
            // Dictionary or a plain serializable object ends up shared by the original and the
            // clone. Unity's serializer gives the clone its own copy of lists and serializable
            // objects, and does not carry dictionaries over at all.
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var mapped)) return mapped;
            if (v is Array a && !(v is string))
            {
                var copy = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (v is Material m) return m.Copy();
            if (v is Dictionary<string, AnimationState> states) return states.ToDictionary(s => s.Key, s => s.Value.Copy());
            return v;
        }
    }
}
