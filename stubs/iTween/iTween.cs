// Stand-in for iTween (Bob Berkebile, Pixelplacement): each tween is an iTween component added to
// the GameObject it moves, stepped in its Update on the frame clock. After "delay" it takes its
// start values, sends "onstart", and reaches its target after "time" seconds (1 s by default; with
// "speed", the distance divided by the speed), sending "onupdate" each frame (a ValueTo sends the
// current value); then, with "looptype" none, it sends "oncomplete" and removes itself. Callbacks
// are SendMessage calls to "<callback>target" (else the tweened object) with "<callback>params".
// Hash keys are read without regard to case. A tween starting stops the running tween of the same
// kind (move, scale, rotate, value, fade) on its object. Paths are Catmull-Rom curves through
// their points. easeInSineEx (a name of the game's iTween) eases as easeInSine.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only these ease types exist here. iTween's own EaseType also has others, such as
    /// easeOutQuad, spring and punch. A string easetype that names one of those does not parse in
    /// ReadEase and falls back to easeOutExpo.
    /// </summary>
    public enum EaseType
    {
        linear,
        easeInQuad,
        easeInOutQuad,
        easeOutCubic,
        easeInOutCubic,
        easeOutQuint,
        easeInOutQuint,
        easeInSine,
        easeInSineEx,
        easeOutExpo,
        easeInOutExpo,
        easeInBack,
        easeOutBack,
        easeInOutBack,
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong,
    }

    enum Kind { Move, MoveBy, Scale, ScaleBy, ScaleFrom, Rotate, RotateBy, Value, Fade }

    const float DefaultTime = 1f;
    const EaseType DefaultEase = EaseType.easeOutExpo;

    Kind kind;
    Dictionary<string, object> args;
    float time, delay, elapsed;
    EaseType ease;
    LoopType loopType;
    bool isLocal, begun, stopped, reverse;
    Vector3 startVector, endVector;
    Vector3[] path;
    object fromValue, toValue;
    Renderer[] fadeRenderers;
    float[] fadeStart;
    float fadeEnd;

    // --- the calls

    /// <summary>A Hashtable from name, value, name, value ...</summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return table;
        }
        for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Moves to "position" (or "x", "y", "z"), or along "path"; world space unless "islocal".</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, args);
    }

    /// <summary>Moves by "amount" (or "x", "y", "z") along the object's own axes.</summary>
    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, Kind.MoveBy, args);
    }

    /// <summary>Scales (local scale) to "scale" (or "x", "y", "z").</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, args);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Launch(target, Kind.Scale, Hash("scale", scale, "time", time));
    }

    /// <summary>Sets the scale to "scale" (or "x", "y", "z") at once and scales back to the present one.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Launch(target, Kind.ScaleFrom, args);
    }

    /// <summary>Multiplies the scale by "amount" (or "x", "y", "z").</summary>
    public static void ScaleBy(GameObject target, Hashtable args)
    {
        Launch(target, Kind.ScaleBy, args);
    }

    /// <summary>Rotates to the Euler angles "rotation" (or "x", "y", "z"); world space unless "islocal".</summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Rotate, args);
    }

    /// <summary>Rotates (local Euler angles) by "amount" (or "x", "y", "z") in whole turns.</summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, Kind.RotateBy, args);
    }

    /// <summary>Runs a value from "from" to "to" and sends it to "onupdate" each frame.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Value, args);
    }

    /// <summary>Changes the alpha of the materials of the object's renderers (and its children's) to "alpha".</summary>
    public static void FadeTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Fade, args);
    }

    /// <summary>Stops every tween of the object (no oncomplete).</summary>
    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Dispose();
        }
    }

    static void Launch(GameObject target, Kind kind, Hashtable table)
    {
        if (target == null) return;
        var read = new Dictionary<string, object>();
        if (table != null)
        {
            foreach (DictionaryEntry e in table)
            {
                if (e.Key != null) read[e.Key.ToString().ToLowerInvariant()] = e.Value;
            }
        }
        var tween = target.AddComponent<iTween>();
        tween.Setup(kind, read);
    }

    void Setup(Kind kind, Dictionary<string, object> args)
    {
        this.kind = kind;
        this.args = args;
        time = Mathf.Max(0f, Number("time", DefaultTime));
        delay = Mathf.Max(0f, Number("delay", 0f));
        ease = ReadEase();
        loopType = ReadLoopType();
        isLocal = Flag("islocal", false);
        if (kind == Kind.ScaleFrom)
        {
            endVector = transform.localScale;
            startVector = Components(transform.localScale, "scale");
            transform.localScale = startVector;
        }
    }

    // --- running

    void Update()
    {
        if (stopped) return;
        // The step is always Time.deltaTime. iTween's "ignoretimescale" key is not read here, so a
        // tween started with it still slows down and stops with Time.timeScale.
        elapsed += Time.deltaTime;
        if (!begun)
        {
            if (elapsed < delay) return;
            begun = true;
            Begin();
            CallBack("onstart", null);
            if (stopped) return;
        }
        float percent = time > 0f ? (elapsed - delay) / time : 1f;
        if (percent < 1f)
        {
            Apply(Ease(reverse ? 1f - percent : percent));
            CallBack("onupdate", CurrentValue());
            return;
        }
        Apply(reverse ? 0f : 1f);
        CallBack("onupdate", CurrentValue());
        if (stopped) return;
        switch (loopType)
        {
            case LoopType.loop:
                elapsed = delay;
                break;
            case LoopType.pingPong:
                elapsed = delay;
                reverse = !reverse;
                break;
            default:
                Dispose();
                CallBack("oncomplete", null);
                break;
        }
    }

    /// <summary>Ends this tween where it is and removes it.</summary>
    void Dispose()
    {
        stopped = true;
        Destroy(this);
    }

    void Begin()
    {
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other.begun && !other.stopped && SameKind(other.kind, kind)) other.Dispose();
        }
        Transform t = transform;
        switch (kind)
        {
            case Kind.Move:
                // iTween's MoveTo keys that turn the object, such as "orienttopath" and
                // "looktarget", are not read here, so the object keeps its rotation whether it
                // moves in a line or along a path.
                startVector = isLocal ? t.localPosition : t.position;
                path = ReadPath();
                if (path != null)
                {
                    if (Flag("movetopath", true))
                    {
                        var withStart = new Vector3[path.Length + 1];
                        withStart[0] = startVector;
                        Array.Copy(path, 0, withStart, 1, path.Length);
                        path = withStart;
                    }
                    endVector = path[path.Length - 1];
                }
                else
                {
                    endVector = Components(startVector, "position");
                }
                SpeedToTime(path != null ? PathLength() : Vector3.Distance(startVector, endVector));
                break;
            case Kind.MoveBy:
                startVector = t.position;
                // The amount is always turned by the object's rotation, as iTween does in its
                // default local space. The "space" key, which iTween reads to move along world
                // axes instead, is ignored here.
                endVector = startVector + t.rotation * Components(Vector3.zero, "amount");
                SpeedToTime(Vector3.Distance(startVector, endVector));
                break;
            case Kind.Scale:
                startVector = t.localScale;
                endVector = Components(startVector, "scale");
                SpeedToTime(Vector3.Distance(startVector, endVector));
                break;
            case Kind.ScaleBy:
                startVector = t.localScale;
                endVector = Vector3.Scale(startVector, Components(Vector3.one, "amount"));
                SpeedToTime(Vector3.Distance(startVector, endVector));
                break;
            case Kind.ScaleFrom:
                break;
            case Kind.Rotate:
                startVector = isLocal ? t.localEulerAngles : t.eulerAngles;
                endVector = Components(startVector, "rotation");
                SpeedToTime(Vector3.Distance(startVector, endVector));
                break;
            case Kind.RotateBy:
                startVector = t.localEulerAngles;
                endVector = startVector + Components(Vector3.zero, "amount") * 360f;
                SpeedToTime(Vector3.Distance(startVector, endVector));
                break;
            case Kind.Value:
                args.TryGetValue("from", out fromValue);
                args.TryGetValue("to", out toValue);
                break;
            case Kind.Fade:
                fadeRenderers = Flag("includechildren", true) ? GetComponentsInChildren<Renderer>() : GetComponents<Renderer>();
                fadeStart = new float[fadeRenderers.Length];
                for (int i = 0; i < fadeRenderers.Length; i++) fadeStart[i] = fadeRenderers[i].material.color.a;
                fadeEnd = Number("alpha", Number("amount", 0f));
                break;
        }
    }

    void Apply(float e)
    {
        Transform t = transform;
        switch (kind)
        {
            case Kind.Move:
                Vector3 p = path != null ? PathPoint(e) : Vector3.LerpUnclamped(startVector, endVector, e);
                if (isLocal) t.localPosition = p;
                else t.position = p;
                break;
            case Kind.MoveBy:
                t.position = Vector3.LerpUnclamped(startVector, endVector, e);
                break;
            case Kind.Scale:
            case Kind.ScaleBy:
            case Kind.ScaleFrom:
                t.localScale = Vector3.LerpUnclamped(startVector, endVector, e);
                break;
            case Kind.Rotate:
                Vector3 euler = Vector3.LerpUnclamped(startVector, endVector, e);
                if (isLocal) t.localEulerAngles = euler;
                else t.eulerAngles = euler;
                break;
            case Kind.RotateBy:
                t.localEulerAngles = Vector3.LerpUnclamped(startVector, endVector, e);
                break;
            case Kind.Value:
                currentValue = ValueAt(e);
                break;
            case Kind.Fade:
                for (int i = 0; i < fadeRenderers.Length; i++)
                {
                    if (fadeRenderers[i] == null) continue;
                    Material m = fadeRenderers[i].material;
                    Color c = m.color;
                    c.a = fadeStart[i] + (fadeEnd - fadeStart[i]) * e;
                    m.color = c;
                }
                break;
        }
    }

    object currentValue;

    /// <summary>What onupdate receives: the current value of a ValueTo, else "onupdateparams".</summary>
    object CurrentValue()
    {
        return kind == Kind.Value ? currentValue : Param("onupdate");
    }

    object ValueAt(float e)
    {
        switch (fromValue)
        {
            case int i:
                return (int)Math.Round(i + (Convert.ToSingle(toValue) - i) * e);
            case Vector2 v2:
                return Vector2.LerpUnclamped(v2, (Vector2)toValue, e);
            case Vector3 v3:
                return Vector3.LerpUnclamped(v3, (Vector3)toValue, e);
            case Color c:
                Color to = (Color)toValue;
                return new Color(c.r + (to.r - c.r) * e, c.g + (to.g - c.g) * e, c.b + (to.b - c.b) * e, c.a + (to.a - c.a) * e);
            case Rect r:
                Rect tr = (Rect)toValue;
                return new Rect(r.x + (tr.x - r.x) * e, r.y + (tr.y - r.y) * e, r.width + (tr.width - r.width) * e, r.height + (tr.height - r.height) * e);
            default:
                float f = fromValue == null ? 0f : Convert.ToSingle(fromValue);
                return f + (Convert.ToSingle(toValue ?? 0f) - f) * e;
        }
    }

    // --- callbacks

    void CallBack(string name, object value)
    {
        if (!args.TryGetValue(name, out object method) || method == null) return;
        GameObject receiver = args.TryGetValue(name + "target", out object target) && target is GameObject go ? go : gameObject;
        if (receiver == null) return;
        if (name != "onupdate") value = Param(name);
        receiver.SendMessage(method.ToString(), value, SendMessageOptions.DontRequireReceiver);
    }

    object Param(string name)
    {
        return args.TryGetValue(name + "params", out object value) ? value : null;
    }

    // --- reading the arguments

    float Number(string key, float fallback)
    {
        return args.TryGetValue(key, out object v) && v != null && !(v is string) ? Convert.ToSingle(v) : fallback;
    }

    bool Flag(string key, bool fallback)
    {
        return args.TryGetValue(key, out object v) && v != null ? Convert.ToBoolean(v) : fallback;
    }

    /// <summary>The vector under `key` (a Vector3, or a Transform's value for this kind), then "x", "y", "z" over it.</summary>
    Vector3 Components(Vector3 basis, string key)
    {
        Vector3 v = basis;
        if (args.TryGetValue(key, out object given))
        {
            if (given is Vector3 gv) v = gv;
            else if (given is Vector2 g2) v = new Vector3(g2.x, g2.y, v.z);
            else if (given is Transform gt) v = key == "scale" ? gt.localScale : key == "rotation" ? (isLocal ? gt.localEulerAngles : gt.eulerAngles) : (isLocal ? gt.localPosition : gt.position);
        }
        v.x = Number("x", v.x);
        v.y = Number("y", v.y);
        v.z = Number("z", v.z);
        return v;
    }

    Vector3[] ReadPath()
    {
        if (!args.TryGetValue("path", out object given) || given == null) return null;
        if (given is Vector3[] points) return (Vector3[])points.Clone();
        if (given is Transform[] nodes)
        {
            var found = new Vector3[nodes.Length];
            for (int i = 0; i < nodes.Length; i++) found[i] = isLocal ? nodes[i].localPosition : nodes[i].position;
            return found;
        }
        return null;
    }

    void SpeedToTime(float distance)
    {
        float speed = Number("speed", 0f);
        if (speed > 0f) time = distance / speed;
    }

    EaseType ReadEase()
    {
        if (!args.TryGetValue("easetype", out object v) || v == null) return DefaultEase;
        if (v is EaseType e) return e;
        if (Enum.TryParse(v.ToString(), true, out EaseType parsed)) return parsed;
        return DefaultEase;
    }

    LoopType ReadLoopType()
    {
        if (!args.TryGetValue("looptype", out object v) || v == null) return LoopType.none;
        if (v is LoopType l) return l;
        return Enum.TryParse(v.ToString(), true, out LoopType parsed) ? parsed : LoopType.none;
    }

    static bool SameKind(Kind a, Kind b)
    {
        return Family(a) == Family(b);
    }

    static int Family(Kind k)
    {
        switch (k)
        {
            case Kind.Move:
            case Kind.MoveBy:
                return 0;
            case Kind.Scale:
            case Kind.ScaleBy:
            case Kind.ScaleFrom:
                return 1;
            case Kind.Rotate:
            case Kind.RotateBy:
                return 2;
            case Kind.Value:
                return 3;
            default:
                return 4;
        }
    }

    // --- paths

    float PathLength()
    {
        float length = 0f;
        for (int i = 1; i < path.Length; i++) length += Vector3.Distance(path[i - 1], path[i]);
        return length;
    }

    /// <summary>The point at `t` (0 at the first point, 1 at the last) of the Catmull-Rom curve through the path.</summary>
    Vector3 PathPoint(float t)
    {
        int n = path.Length;
        if (n == 1) return path[0];
        int segments = n - 1;
        float scaled = t * segments;
        int i = Mathf.Clamp(Mathf.FloorToInt(scaled), 0, segments - 1);
        float u = scaled - i;
        Vector3 p0 = path[Math.Max(i - 1, 0)], p1 = path[i], p2 = path[i + 1], p3 = path[Math.Min(i + 2, n - 1)];
        return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
    }

    // --- easing

    float Ease(float e)
    {
        const float c1 = 1.70158f, c2 = c1 * 1.525f, c3 = c1 + 1f;
        switch (ease)
        {
            case EaseType.linear: return e;
            case EaseType.easeInQuad: return e * e;
            case EaseType.easeInOutQuad: return e < 0.5f ? 2f * e * e : 1f - Mathf.Pow(-2f * e + 2f, 2f) / 2f;
            case EaseType.easeOutCubic: return 1f - Mathf.Pow(1f - e, 3f);
            case EaseType.easeInOutCubic: return e < 0.5f ? 4f * e * e * e : 1f - Mathf.Pow(-2f * e + 2f, 3f) / 2f;
            case EaseType.easeOutQuint: return 1f - Mathf.Pow(1f - e, 5f);
            case EaseType.easeInOutQuint: return e < 0.5f ? 16f * e * e * e * e * e : 1f - Mathf.Pow(-2f * e + 2f, 5f) / 2f;
            case EaseType.easeInSine:
            case EaseType.easeInSineEx: return 1f - Mathf.Cos(e * Mathf.PI / 2f);
            case EaseType.easeOutExpo: return e >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * e);
            case EaseType.easeInOutExpo:
                if (e <= 0f) return 0f;
                if (e >= 1f) return 1f;
                return e < 0.5f ? Mathf.Pow(2f, 20f * e - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * e + 10f)) / 2f;
            case EaseType.easeInBack: return c3 * e * e * e - c1 * e * e;
            case EaseType.easeOutBack: return 1f + c3 * Mathf.Pow(e - 1f, 3f) + c1 * Mathf.Pow(e - 1f, 2f);
            case EaseType.easeInOutBack:
                return e < 0.5f
                    ? Mathf.Pow(2f * e, 2f) * ((c2 + 1f) * 2f * e - c2) / 2f
                    : (Mathf.Pow(2f * e - 2f, 2f) * ((c2 + 1f) * (e * 2f - 2f) + c2) + 2f) / 2f;
            default: return e;
        }
    }
}
