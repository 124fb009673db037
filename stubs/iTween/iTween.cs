// Stand-in for iTween (the global iTween class): each call adds a runner component to the target that advances by the
// frame time (unscaled when "ignoretimescale"), after "delay", over "time" (or at "speed"), and applies the position,
// scale, rotation, renderer alpha or plain value as the args say, easing by "easetype". Each frame it sends "onupdate"
// with the current value to "onupdatetarget" (else the target); at the end it sets the exact final value, sends
// "onupdate" with it, then "oncomplete" with "oncompleteparams" to "oncompletetarget" (else the target), and removes
// itself. A new tween of the same kind on the same object replaces the running one.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear }

    enum Kind { Position, Scale, Rotation, Alpha, Value }
    enum Mode { To, From, By }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Position, Mode.To); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Position, Mode.From); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, Mode.To); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, Mode.From); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotation, Mode.To); }
    public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotation, Mode.From); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotation, Mode.By); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Alpha, Mode.To); }
    public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Alpha, Mode.From); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, Mode.To); }

    static void Launch(GameObject target, Hashtable args, Kind kind, Mode mode)
    {
        if (target == null) return;
        foreach (Runner running in target.GetComponents<Runner>())
        {
            if (running.kind == kind && (kind != Kind.Value || Equals(running.args["onupdate"], args["onupdate"])))
                running.Stop();
        }
        Runner runner = target.AddComponent<Runner>();
        runner.Setup(args, kind, mode);
    }

    /// <summary>The eased fraction of a tween at fraction t; linear is t itself.</summary>
    static float Ease(EaseType type, float t)
    {
        return t;
    }

    sealed class Runner : MonoBehaviour
    {
        internal Kind kind;
        internal Hashtable args;
        Mode mode;
        EaseType easeType;
        bool isLocal, ignoreTimeScale, started, stopped;
        float delay, duration, elapsed;
        // Values run from start by delta, and end exactly at end; a single number (alpha, a float value) is in x.
        Vector3 start, delta, end;
        bool scalar;

        internal void Setup(Hashtable args, Kind kind, Mode mode)
        {
            this.args = args;
            this.kind = kind;
            this.mode = mode;
            isLocal = args.Contains("islocal") && (bool)args["islocal"];
            ignoreTimeScale = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
            easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
            delay = Number("delay", 0f);
            scalar = kind == Kind.Alpha || (kind == Kind.Value && !(args["from"] is Vector3));
            if (kind == Kind.Value) Begin(Vector(args["from"]), Vector(args["to"]));
            else if (mode == Mode.From)
            {
                // A "from" tween puts the object at the given value at once and runs back to where it was.
                Vector3 here = Current();
                Begin(Given(here), here);
                Apply(start);
            }
        }

        internal void Stop()
        {
            stopped = true;
            Destroy(this);
        }

        void Update()
        {
            if (stopped) return;
            float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (!started)
            {
                delay -= dt;
                if (delay > 0f) return;
                dt = -delay;
                started = true;
                if (kind != Kind.Value && mode != Mode.From)
                {
                    Vector3 here = Current();
                    Begin(here, mode == Mode.By ? here + By() : Given(here));
                }
            }
            elapsed += dt;
            if (elapsed < duration)
            {
                Vector3 value = start + delta * Ease(easeType, elapsed / duration);
                Apply(value);
                Send("onupdate", "onupdatetarget", Output(value));
                return;
            }
            stopped = true;
            Apply(end);
            Send("onupdate", "onupdatetarget", Output(end));
            Send("oncomplete", "oncompletetarget", args["oncompleteparams"]);
            Destroy(this);
        }

        void Begin(Vector3 from, Vector3 to)
        {
            start = from;
            end = to;
            delta = to - from;
            if (kind == Kind.Rotation && mode != Mode.By)
                delta = new Vector3(Mathf.DeltaAngle(from.x, to.x), Mathf.DeltaAngle(from.y, to.y), Mathf.DeltaAngle(from.z, to.z));
            duration = args.Contains("speed") ? delta.magnitude / Number("speed", 1f) : Number("time", 1f);
        }

        Vector3 Current()
        {
            Transform t = transform;
            switch (kind)
            {
                case Kind.Position: return isLocal ? t.localPosition : t.position;
                case Kind.Scale: return t.localScale;
                case Kind.Rotation: return isLocal ? t.localEulerAngles : t.eulerAngles;
                default:
                    Renderer[] renderers = GetComponentsInChildren<Renderer>();
                    return new Vector3(renderers.Length > 0 ? renderers[0].material.color.a : 1f, 0f, 0f);
            }
        }

        /// <summary>The value the args name: the whole value under its key, then "x", "y", "z" one by one; the rest as now.</summary>
        Vector3 Given(Vector3 now)
        {
            if (kind == Kind.Alpha) return new Vector3(args.Contains("alpha") ? Number("alpha", now.x) : Number("amount", now.x), 0f, 0f);
            string key = kind == Kind.Position ? "position" : kind == Kind.Scale ? "scale" : "rotation";
            Vector3 v = now;
            object whole = args[key];
            if (whole is Vector3) v = (Vector3)whole;
            else if (whole is Transform)
            {
                Transform t = (Transform)whole;
                v = kind == Kind.Position ? (isLocal ? t.localPosition : t.position) : kind == Kind.Scale ? t.localScale : (isLocal ? t.localEulerAngles : t.eulerAngles);
            }
            return new Vector3(Number("x", v.x), Number("y", v.y), Number("z", v.z));
        }

        /// <summary>RotateBy: "amount" (or "x", "y", "z") in whole turns.</summary>
        Vector3 By()
        {
            Vector3 turns = args["amount"] is Vector3 ? (Vector3)args["amount"] : new Vector3(Number("x", 0f), Number("y", 0f), Number("z", 0f));
            return turns * 360f;
        }

        void Apply(Vector3 value)
        {
            Transform t = transform;
            switch (kind)
            {
                case Kind.Position: if (isLocal) t.localPosition = value; else t.position = value; break;
                case Kind.Scale: t.localScale = value; break;
                case Kind.Rotation: if (isLocal) t.localEulerAngles = value; else t.eulerAngles = value; break;
                case Kind.Alpha:
                    foreach (Renderer r in GetComponentsInChildren<Renderer>())
                    {
                        Color c = r.material.color;
                        c.a = value.x;
                        r.material.color = c;
                    }
                    break;
            }
        }

        object Output(Vector3 value) { return scalar ? (object)value.x : value; }

        void Send(string methodKey, string targetKey, object value)
        {
            string method = args[methodKey] as string;
            if (string.IsNullOrEmpty(method)) return;
            GameObject receiver = args[targetKey] as GameObject ?? gameObject;
            receiver.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }

        float Number(string key, float fallback) { return args.Contains(key) && args[key] != null ? Convert.ToSingle(args[key]) : fallback; }

        static Vector3 Vector(object value) { return value is Vector3 ? (Vector3)value : new Vector3(Convert.ToSingle(value), 0f, 0f); }
    }
}
