// Stand-in for iTween (the tween library): Hash, MoveTo/RotateTo/RotateBy/RotateAdd/ScaleTo. Each call
// adds an iTween component to the object that moves its transform from Update over "time" (or at
// "speed" units a second) after "delay", eased by "easetype", repeated by "looptype", and at each end
// sends "oncomplete" to "oncompletetarget" (or the object itself) with "oncompleteparams". Keys are
// read case-insensitively. Paths are followed point to point.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeInCubic, easeInOutSine, easeInCirc, easeOutCirc }

    public enum LoopType { none, loop, pingPong }

    enum Kind { MoveTo, RotateTo, RotateBy, RotateAdd, ScaleTo }

    Kind m_kind;
    Hashtable m_args;
    bool m_started, m_stopped, m_reverse;
    float m_delay, m_time, m_elapsed;
    bool m_local;
    EaseType m_ease;
    LoopType m_loop;
    Vector3[] m_points;
    float[] m_lengths;
    Vector3 m_from, m_to;

    /// <summary>
    /// Unlike iTween, which logs an error and returns null when Hash gets an odd number of
    /// arguments, this stub silently drops the last, unpaired argument.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.RotateTo, args); }
    public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }
    public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, Kind.RotateAdd, args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.ScaleTo, args); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        // A new tween replaces the one of the same sort (move, rotate, scale) on the object.
        foreach (iTween old in target.GetComponents<iTween>())
            if (Sort(old.m_kind) == Sort(kind)) { old.m_stopped = true; Destroy(old); }
        iTween tween = target.AddComponent<iTween>();
        tween.m_kind = kind;
        tween.m_args = new Hashtable();
        foreach (DictionaryEntry e in args) tween.m_args[e.Key.ToString().ToLowerInvariant()] = e.Value;
        tween.m_delay = tween.Float("delay", 0f);
        tween.m_local = tween.m_args["islocal"] is bool && (bool)tween.m_args["islocal"];
        // The ease falls back to linear here, while iTween's default ease type is easeOutExpo, so
        // tweens without "easetype" move at an even pace in this stub.
        tween.m_ease = tween.m_args["easetype"] is EaseType ? (EaseType)tween.m_args["easetype"] : EaseType.linear;
        tween.m_loop = tween.m_args["looptype"] is LoopType ? (LoopType)tween.m_args["looptype"] : LoopType.none;
    }

    static int Sort(Kind k) { return k == Kind.MoveTo ? 0 : (k == Kind.ScaleTo ? 2 : 1); }

    float Float(string key, float fallback)
    {
        object v = m_args[key];
        return v == null ? fallback : Convert.ToSingle(v);
    }

    Vector3 Current()
    {
        switch (m_kind)
        {
            case Kind.MoveTo: return m_local ? transform.localPosition : transform.position;
            case Kind.ScaleTo: return transform.localScale;
            default: return m_local ? transform.localEulerAngles : transform.eulerAngles;
        }
    }

    /// <summary>The target from a vector or transform under key, or else from "x"/"y"/"z" over the current value.</summary>
    Vector3 Target(string key, Vector3 current, Func<Transform, Vector3> ofTransform)
    {
        object v = m_args[key];
        if (v is Vector3) return (Vector3)v;
        if (v is Transform) return ofTransform((Transform)v);
        return new Vector3(Float("x", current.x), Float("y", current.y), Float("z", current.z));
    }

    void Setup()
    {
        m_started = true;
        Vector3 current = Current();
        m_from = current;
        float distance;
        if (m_kind == Kind.MoveTo && m_args["path"] != null)
        {
            List<Vector3> points = new List<Vector3>();
            object movetopath = m_args["movetopath"];
            if (!(movetopath is bool) || (bool)movetopath) points.Add(current);
            foreach (object p in (IEnumerable)m_args["path"])
                points.Add(p is Transform ? (m_local ? ((Transform)p).localPosition : ((Transform)p).position) : (Vector3)p);
            m_points = points.ToArray();
        }
        else
        {
            switch (m_kind)
            {
                case Kind.MoveTo: m_to = Target("position", current, t => m_local ? t.localPosition : t.position); break;
                case Kind.ScaleTo: m_to = Target("scale", current, t => t.localScale); break;
                case Kind.RotateTo:
                    Vector3 r = Target("rotation", current, t => m_local ? t.localEulerAngles : t.eulerAngles);
                    // Each axis turns the shorter way round.
                    m_to = current + new Vector3(Turn(current.x, r.x), Turn(current.y, r.y), Turn(current.z, r.z));
                    break;
                case Kind.RotateBy: m_to = current + Target("amount", Vector3.zero, t => t.eulerAngles) * 360f; break;
                case Kind.RotateAdd: m_to = current + Target("amount", Vector3.zero, t => t.eulerAngles); break;
            }
            m_points = new[] { m_from, m_to };
        }
        m_lengths = new float[m_points.Length];
        distance = 0f;
        for (int i = 1; i < m_points.Length; i++) m_lengths[i] = distance += (m_points[i] - m_points[i - 1]).magnitude;
        float speed = Float("speed", 0f);
        m_time = speed > 0f ? distance / speed : Float("time", 1f);
    }

    static float Turn(float from, float to)
    {
        float d = (to - from) % 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return d;
    }

    Vector3 At(float f)
    {
        if (m_points.Length == 1) return m_points[0];
        float total = m_lengths[m_lengths.Length - 1];
        if (total <= 0f) return m_points[m_points.Length - 1];
        float d = f * total;
        for (int i = 1; i < m_points.Length; i++)
        {
            if (d <= m_lengths[i] || i == m_points.Length - 1)
            {
                float seg = m_lengths[i] - m_lengths[i - 1];
                float t = seg > 0f ? (d - m_lengths[i - 1]) / seg : 1f;
                return m_points[i - 1] + (m_points[i] - m_points[i - 1]) * Mathf.Clamp01(t);
            }
        }
        return m_points[m_points.Length - 1];
    }

    void Apply(Vector3 v)
    {
        switch (m_kind)
        {
            case Kind.MoveTo:
                if (m_local) transform.localPosition = v; else transform.position = v;
                break;
            case Kind.ScaleTo: transform.localScale = v; break;
            default:
                if (m_local) transform.localRotation = Quaternion.Euler(v); else transform.rotation = Quaternion.Euler(v);
                break;
        }
    }

    float Ease(float t)
    {
        switch (m_ease)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeInOutSine: return 0.5f - 0.5f * Mathf.Cos(Mathf.PI * t);
            case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
            case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
            default: return t;
        }
    }

    void Update()
    {
        if (m_stopped) return;
        if (m_delay > 0f) { m_delay -= Time.deltaTime; return; }
        if (!m_started) Setup();
        m_elapsed += Time.deltaTime;
        float f = m_time > 0f ? Mathf.Clamp01(m_elapsed / m_time) : 1f;
        float e = Ease(f);
        Apply(At(m_reverse ? 1f - e : e));
        if (f < 1f) return;
        if (m_loop == LoopType.none)
        {
            m_stopped = true;
            Destroy(this);
        }
        else
        {
            m_elapsed = 0f;
            if (m_loop == LoopType.pingPong) m_reverse = !m_reverse;
        }
        Complete();
    }

    void Complete()
    {
        string method = m_args["oncomplete"] as string;
        if (string.IsNullOrEmpty(method)) return;
        GameObject target = m_args["oncompletetarget"] as GameObject ?? gameObject;
        if (target != null) target.SendMessage(method, m_args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }
}
