// Stand-in for iTween, the tweening library: the tweens, argument forms and Stop functions the game calls, run over engine frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Imitates iTween by adding one iTween component to the object for each tween launched, with the
/// argument keys lowercased. Each component waits out its delay and checks for a running tween of
/// the same kind on the object. It then maps elapsed time through the ease curve on each frame and
/// applies the result to position, rotation, scale, colors or audio. When it finishes, it removes
/// itself and, unless it was started for a child, sends its oncomplete message.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>
    /// Lists only six of iTween's ease types; iTween also has others, such as easeOutExpo, spring
    /// and easeOutBounce, which cannot be named as an enum value here.
    /// </summary>
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic }

    Hashtable args;
    string type, method, tweenName, onComplete, colorName;
    float time, delay, elapsed, lastEase, lookSmooth, dt;
    bool running, done, isLocal, realTime, world, isChild;
    EaseType? ease;
    Vector3 from, to, dir;
    Vector3[] path;
    Color[] colorFrom, colorTo;
    Material[] materials;
    GUITexture guiTex;
    AudioSource source;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, "move", "to");
    public static void MoveAdd(GameObject target, Hashtable args) => Launch(target, args, "move", "add");
    public static void MoveAdd(GameObject target, Vector3 amount, float time) => MoveAdd(target, Hash("amount", amount, "time", time));
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, "rotate", "to");
    public static void RotateAdd(GameObject target, Hashtable args) => Launch(target, args, "rotate", "add");
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, "scale", "to");
    public static void ScaleTo(GameObject target, Vector3 scale, float time) => ScaleTo(target, Hash("scale", scale, "time", time));
    public static void LookTo(GameObject target, Hashtable args) => Launch(target, args, "look", "to");
    public static void LookTo(GameObject target, Vector3 looktarget, float time) => LookTo(target, Hash("looktarget", looktarget, "time", time));
    public static void ShakePosition(GameObject target, Hashtable args) => Launch(target, args, "shake", "position");
    public static void AudioTo(GameObject target, Hashtable args) => Launch(target, args, "audio", "to");
    public static void AudioTo(GameObject target, float volume, float pitch, float time) => AudioTo(target, Hash("volume", volume, "pitch", pitch, "time", time));
    public static void FadeTo(GameObject target, float alpha, float time) => ColorTo(target, Hash("a", alpha, "time", time));

    public static void ColorTo(GameObject target, Hashtable args)
    {
        args = Clean(args);
        if (!args.Contains("includechildren") || Convert.ToBoolean(args["includechildren"]))
            foreach (Transform child in target.transform)
            {
                var copy = (Hashtable)args.Clone();
                copy["ischild"] = true;
                ColorTo(child.gameObject, copy);
            }
        Launch(target, args, "color", "to");
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents(typeof(iTween))) t.Dispose();
    }

    public static void Stop(GameObject target, bool includechildren)
    {
        Stop(target);
        if (includechildren) foreach (Transform child in target.transform) Stop(child.gameObject, true);
    }

    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween t in target.GetComponents(typeof(iTween))) if (t.tweenName == name) t.Dispose();
    }

    /// <summary>
    /// Draws nothing in this stub, and neither does DrawPathGizmos below, unlike iTween, whose
    /// versions draw a curve through the given transforms.
    /// </summary>
    public static void DrawPath(Transform[] path) { }
    public static void DrawPathGizmos(Transform[] path) { }

    static Hashtable Clean(Hashtable args)
    {
        var h = new Hashtable();
        foreach (DictionaryEntry e in args) h[e.Key.ToString().ToLowerInvariant()] = e.Value;
        return h;
    }

    static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        var t = (iTween)target.AddComponent(typeof(iTween));
        t.args = Clean(args);
        t.type = type;
        t.method = method;
        t.time = t.F("time", 1f);
        t.delay = t.F("delay", 0f);
        t.tweenName = t.args["name"] as string;
        t.onComplete = t.args["oncomplete"] as string;
        t.colorName = t.args["namedcolorvalue"]?.ToString() ?? "_Color";
        t.isLocal = t.Flag("islocal");
        t.realTime = t.Flag("ignoretimescale");
        t.isChild = t.Flag("ischild");
        var space = t.args["space"];
        t.world = space is Space s ? s == Space.World : "world".Equals(space as string, StringComparison.OrdinalIgnoreCase);
        var e = t.args["easetype"];
        if (e is EaseType et) t.ease = et;
        else if (e is string es && Enum.TryParse(es, true, out EaseType parsed)) t.ease = parsed;
        else if (type == "color" || type == "audio") t.ease = EaseType.linear;
    }

    float F(string key, float fallback) => args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
    bool Flag(string key) => args.Contains(key) && Convert.ToBoolean(args[key]);

    Vector3 Target(string key, Vector3 start, Func<Transform, Vector3> ofTransform)
    {
        var v = args[key];
        if (v is Transform t) return ofTransform(t);
        if (v is Vector3 x) return x;
        return new Vector3(F("x", start.x), F("y", start.y), F("z", start.z));
    }

    Vector3 Pos
    {
        get => isLocal ? transform.localPosition : transform.position;
        set { if (isLocal) transform.localPosition = value; else transform.position = value; }
    }

    Vector3 Euler
    {
        get => isLocal ? transform.localEulerAngles : transform.eulerAngles;
        set { if (isLocal) transform.localEulerAngles = value; else transform.eulerAngles = value; }
    }

    void Update()
    {
        if (done) return;
        dt = realTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!running)
        {
            delay -= dt;
            if (delay > 1e-4f) return;
            Begin();
            if (done) return;
            running = true;
            elapsed = -delay;
        }
        else elapsed += dt;
        float p = elapsed < time - 1e-4f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(p);
        if (p < 1f) return;
        Dispose();
        // Sends to this object with no argument. Unlike iTween, this stub never reads
        // oncompletetarget or oncompleteparams, which pick the receiver and the value passed, nor
        // any onstart or onupdate callbacks.
        if (onComplete != null && !isChild) SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
    }

    void Dispose()
    {
        done = true;
        running = false;
        Destroy(this);
    }

    void Conflict()
    {
        foreach (iTween other in GetComponents(typeof(iTween)))
        {
            if (!other.running || other.type != type) continue;
            if (other.method != method) return;
            bool same = other.args.Count == args.Count;
            foreach (DictionaryEntry kv in args) same = same && other.args.Contains(kv.Key) && Equals(other.args[kv.Key], kv.Value);
            (same ? this : other).Dispose();
            return;
        }
    }

    void Begin()
    {
        Conflict();
        if (done) return;
        switch (type + method)
        {
            case "moveto":
                from = Pos;
                if (args["path"] is IList nodes) path = BuildPath(nodes);
                else
                {
                    to = Target("position", from, t => t.position);
                    dir = isLocal && transform.parent != null ? transform.parent.TransformDirection(to - from) : to - from;
                }
                break;
            case "moveadd":
                from = Vector3.zero;
                to = Target("amount", Vector3.zero, null);
                if (!world) to = transform.TransformDirection(to);
                break;
            case "rotateadd":
                from = Vector3.zero;
                to = Target("amount", Vector3.zero, null);
                break;
            case "rotateto":
                from = Euler;
                to = Shortest(from, Target("rotation", from, t => t.eulerAngles));
                break;
            case "lookto":
                from = Euler;
                var keep = transform.rotation;
                if (args["looktarget"] is Transform lt) transform.LookAt(lt); else transform.LookAt((Vector3)args["looktarget"]);
                to = Shortest(from, Euler);
                transform.rotation = keep;
                break;
            case "scaleto":
                from = transform.localScale;
                to = Target("scale", from, t => t.localScale);
                break;
            case "shakeposition":
                from = Pos;
                to = Target("amount", Vector3.zero, null);
                break;
            case "colorto":
                guiTex = guiTexture;
                if (guiTex != null) colorFrom = new[] { guiTex.color };
                else if (renderer != null) colorFrom = (materials = renderer.materials).Select(m => m.GetColor(colorName)).ToArray();
                else colorFrom = new Color[0];
                colorTo = colorFrom.Select(c => args["color"] is Color k ? k : new Color(c.r, c.g, c.b, F("a", c.a))).ToArray();
                break;
            case "audioto":
                source = args["audiosource"] as AudioSource ?? audio;
                if (source != null)
                {
                    from = new Vector3(source.volume, source.pitch, 0f);
                    to = new Vector3(F("volume", source.volume), F("pitch", source.pitch), 0f);
                }
                break;
        }
        float speed = F("speed", 0f);
        if (speed > 0f) time = (path != null ? PathLength() : Vector3.Distance(from, to)) / speed;
        lookSmooth = (args.Contains("looktime") ? F("looktime", 0f) : time * .15f) * .05f;
    }

    void Apply(float p)
    {
        float e = Ease(p);
        switch (type + method)
        {
            case "moveto":
                if (path != null)
                {
                    Pos = p >= 1f ? path[path.Length - 2] : Interp(e);
                    Look(Interp(Ease(Math.Min(1f, p + F("lookahead", .05f)))));
                }
                else
                {
                    Pos = Lerp(from, to, e, p);
                    Look(transform.position + dir);
                }
                break;
            case "moveadd":
                transform.position += to * (e - lastEase);
                lastEase = e;
                Look(transform.position + to);
                break;
            case "rotateadd":
                transform.Rotate(to * (e - lastEase), world ? Space.World : Space.Self);
                lastEase = e;
                break;
            case "rotateto":
            case "lookto":
                Euler = Lerp(from, to, e, p);
                break;
            case "scaleto":
                transform.localScale = Lerp(from, to, e, p);
                break;
            case "shakeposition":
                float k = 1f - p;
                Pos = p >= 1f ? from : from + new Vector3((UnityEngine.Random.value * 2f - 1f) * to.x * k, (UnityEngine.Random.value * 2f - 1f) * to.y * k, (UnityEngine.Random.value * 2f - 1f) * to.z * k);
                break;
            case "colorto":
                for (int i = 0; i < colorFrom.Length; i++)
                {
                    var c = p >= 1f ? colorTo[i] : Color.Lerp(colorFrom[i], colorTo[i], e);
                    if (guiTex != null) guiTex.color = c; else materials[i].SetColor(colorName, c);
                }
                break;
            case "audioto":
                if (source == null) break;
                var v = Lerp(from, to, e, p);
                source.volume = v.x;
                source.pitch = v.y;
                break;
        }
    }

    void Look(Vector3 point)
    {
        var target = args["looktarget"];
        if (target is Transform t) point = t.position;
        else if (target is Vector3 v) point = v;
        else if (!Flag("orienttopath")) return;
        var d = point - transform.position;
        if (d.sqrMagnitude < 1e-8f) return;
        Vector3 cur = transform.eulerAngles, aim = Shortest(cur, Quaternion.LookRotation(d).eulerAngles);
        transform.eulerAngles = Lerp(cur, aim, lookSmooth > 0f ? Mathf.Clamp01(dt / lookSmooth) : 1f, 0f);
    }

    Vector3[] BuildPath(IList nodes)
    {
        var pts = new List<Vector3>();
        foreach (var n in nodes) pts.Add(n is Transform t ? t.position : (Vector3)n);
        if (pts[0] != Pos) pts.Insert(0, Pos);
        if (pts.Count < 2) pts.Add(pts[0]);
        int last = pts.Count - 1;
        Vector3 head = pts[0] + (pts[0] - pts[1]), tail = pts[last] + (pts[last] - pts[last - 1]);
        pts.Insert(0, head);
        pts.Add(tail);
        return pts.ToArray();
    }

    Vector3 Interp(float t)
    {
        int sections = path.Length - 3;
        int i = Math.Min((int)Math.Floor(t * sections), sections - 1);
        float u = t * sections - i;
        Vector3 a = path[i], b = path[i + 1], c = path[i + 2], d = path[i + 3];
        return .5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }

    float PathLength()
    {
        float length = 0f;
        var prev = Interp(0f);
        int steps = path.Length * 20;
        for (int i = 1; i <= steps; i++)
        {
            var pt = Interp((float)i / steps);
            length += Vector3.Distance(prev, pt);
            prev = pt;
        }
        return length;
    }

    float Ease(float t)
    {
        if (t >= 1f) return 1f;
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return t * (2f - t);
            case EaseType.easeInOutQuad: return t < .5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: t -= 1f; return t * t * t + 1f;
            default: return 1f - Mathf.Pow(2f, -10f * t); // iTween's default ease, easeOutExpo
        }
    }

    static Vector3 Lerp(Vector3 a, Vector3 b, float e, float p) => p >= 1f ? b : a + (b - a) * e;

    static Vector3 Shortest(Vector3 a, Vector3 b) => new Vector3(a.x + Delta(a.x, b.x), a.y + Delta(a.y, b.y), a.z + Delta(a.z, b.z));

    static float Delta(float a, float b)
    {
        float d = (b - a) % 360f;
        return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
    }
}
