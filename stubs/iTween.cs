/*
 * Replacement for the iTween tweening plug-in (it is not iTween's code), written from the calls in
 * src/: MoveTo, MoveAdd and ValueTo add a tween component to the object that advances each frame by
 * Time.deltaTime, sends "onupdate" with the value and, at the end, "oncomplete" by SendMessage.
 */
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only these three ease types and two loop types can be parsed, so Begin throws on others. The
    /// iTween plug-in also accepts types such as easeOutBounce and the "loop" loop type.
    /// </summary>
    public enum EaseType { linear, easeInOutSine, easeInOutQuad }
    public enum LoopType { none, pingPong }

    private Hashtable args;
    private enum Kind { Move, Add, Value }
    private Kind kind;
    private bool isLocal, begun, stopped;
    private Vector3 from, to;
    private float time, elapsed;
    private EaseType ease;
    private LoopType loop;

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
    public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.Add); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) tween.End();
    }

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        // A new move replaces the moves still running on the object.
        if (kind != Kind.Value) foreach (iTween old in target.GetComponents<iTween>()) if (old.kind != Kind.Value) old.End();
        iTween tween = target.AddComponent<iTween>();
        tween.args = new Hashtable();
        foreach (DictionaryEntry e in args) tween.args[((string)e.Key).ToLowerInvariant()] = e.Value;
        tween.kind = kind;
    }

    private void End()
    {
        stopped = true;
        Destroy(this);
    }

    private float Arg(string key, float fallback) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback; }

    private void Begin()
    {
        begun = true;
        isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        ease = args.ContainsKey("easetype") ? (EaseType)Enum.Parse(typeof(EaseType), args["easetype"].ToString()) : EaseType.linear;
        loop = args.ContainsKey("looptype") ? (LoopType)Enum.Parse(typeof(LoopType), args["looptype"].ToString()) : LoopType.none;
        if (kind == Kind.Value)
        {
            from = new Vector3(Arg("from", 0), 0, 0);
            to = new Vector3(Arg("to", 0), 0, 0);
        }
        else
        {
            isLocal |= kind == Kind.Add;
            from = isLocal ? transform.localPosition : transform.position;
            to = kind == Kind.Add
                ? from + new Vector3(Arg("x", 0), Arg("y", 0), 0)
                : new Vector3(Arg("x", from.x), Arg("y", from.y), from.z);
        }
        time = args.ContainsKey("speed") ? (to - from).magnitude / Arg("speed", 1) : Arg("time", 1);
    }

    private void Update()
    {
        if (stopped) return;
        if (!begun) Begin();
        elapsed += Time.deltaTime;
        float t = time > 0 ? Math.Min(elapsed / time, 1f) : 1f;
        if (loop == LoopType.pingPong)
        {
            float phase = time > 0 ? elapsed / time : 0;
            t = (int)phase % 2 == 0 ? phase % 1 : 1 - phase % 1;
        }
        Vector3 now = t >= 1f ? to : from + (to - from) * Ease(t);
        if (kind == Kind.Value) gameObject.SendMessage((string)args["onupdate"], now.x);
        else if (isLocal) transform.localPosition = now;
        else transform.position = now;
        if (t < 1f || loop != LoopType.none) return;
        End();
        if (!args.ContainsKey("oncomplete")) return;
        GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
        if (args.ContainsKey("oncompleteparams")) target.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
        else target.SendMessage((string)args["oncomplete"]);
    }

    private float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.easeInOutSine: return (float)(1 - Math.Cos(Math.PI * t)) / 2;
            case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
            default: return t;
        }
    }
}
