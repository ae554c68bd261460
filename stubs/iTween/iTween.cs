// Stand-in for the iTween tween library: only the calls the game makes. Each tween is a component
// on its target; it runs over delay + time (linear easing; easeType is ignored), takes its start
// value when the delay is over, sets the final value at the end, sends onComplete and removes itself.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    public enum LoopType { none, loop, pingPong }
    public enum EaseType { linear, easeInOutBack, easeInOutBounce, easeOutExpo, easeOutBack, easeOutElastic }

    // Move..Rotate replace a running tween of the same group on the same target (MoveBy counts as Move).
    enum Kind { Move, MoveBy, Scale, Rotate, Color, Fade, Shake }

    static readonly System.Random shakeRandom = new System.Random(1); // keeps UnityEngine.Random's sequence untouched

    Kind kind;
    Hashtable args;
    LoopType loopType;
    float delay, time, elapsed, alpha;
    bool begun, forward = true;
    Vector3 from, to;        // Move/Scale/Rotate; MoveBy and Shake keep "amount" in `to` until they start
    Color colorFrom, colorTo;

    /// <summary>True for a loop or pingPong tween, which runs until Stop and never completes.</summary>
    public bool loops => loopType != LoopType.none;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        // An odd number of arguments silently drops the last one here; iTween's Hash logs an error
        // and returns null in that case.
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) => MoveTo(target, Hash("position", position, "time", time));
    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, Kind.Move, args, "position");
    public static void MoveBy(GameObject target, Hashtable args) => Launch(target, Kind.MoveBy, args, "amount");
    public static void ScaleTo(GameObject target, Vector3 scale, float time) => ScaleTo(target, Hash("scale", scale, "time", time));
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, Kind.Scale, args, "scale");
    public static void RotateTo(GameObject target, Vector3 eulerAngles, float time) => RotateTo(target, Hash("rotation", eulerAngles, "time", time));
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, Kind.Rotate, args, "rotation");
    public static void ColorTo(GameObject target, Hashtable args) => Launch(target, Kind.Color, args, "color");
    public static void FadeTo(GameObject target, Hashtable args) => Launch(target, Kind.Fade, args, "alpha");
    public static void ShakePosition(GameObject target, Hashtable args) => Launch(target, Kind.Shake, args, "amount");

    /// <summary>Sets the scale to args["scale"] now and tweens back to the current scale.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Vector3 current = target.transform.localScale;
        Launch(target, Kind.Scale, args, "scale").to = current;
        target.transform.localScale = (Vector3)args["scale"];
    }

    /// <summary>Stops every tween on the target at once.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween tween in target.GetComponents<iTween>()) { tween.enabled = false; Destroy(tween); }
    }

    static iTween Launch(GameObject target, Kind kind, Hashtable args, string key)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.delay = Number(args, "delay", 0f);
        tween.time = Number(args, "time", 1f);
        tween.loopType = args["loopType"] is LoopType loop ? loop : LoopType.none;
        if (args[key] is Vector3 v) tween.to = v;
        else if (args[key] is Color c) tween.colorTo = c;
        else tween.alpha = Number(args, key, 0f);
        return tween;
    }

    static float Number(Hashtable args, string key, float absent) => args[key] == null ? absent : Convert.ToSingle(args[key]);

    void Update()
    {
        elapsed += Time.deltaTime;
        if (!begun)
        {
            if (elapsed < delay) return;
            elapsed -= delay;
            Begin();
        }
        float t = time > 0f ? elapsed / time : 1f;
        if (t >= 1f && loops)
        {
            elapsed = time > 0f ? elapsed % time : 0f;
            if (loopType == LoopType.pingPong) forward = !forward;
            t = time > 0f ? elapsed / time : 0f;
        }
        t = Math.Min(t, 1f);
        Apply(forward ? t : 1f - t);
        if (t >= 1f && !loops) Complete();
    }

    void Begin()
    {
        begun = true;
        if (kind <= Kind.Rotate)
            foreach (iTween other in GetComponents<iTween>())
                if (other != this && other.begun && other.enabled && Group(other.kind) == Group(kind))
                {
                    other.enabled = false;
                    Destroy(other);
                }
        switch (kind)
        {
            case Kind.Move: case Kind.Shake: from = transform.position; break;
            case Kind.MoveBy: from = transform.position; to = from + to; break;
            case Kind.Scale: from = transform.localScale; break;
            case Kind.Rotate: from = transform.eulerAngles; break;
            case Kind.Color: colorFrom = GetColor(); break;
            case Kind.Fade: colorFrom = colorTo = GetColor(); colorTo.a = alpha; break;
        }
    }

    static Kind Group(Kind k) => k == Kind.MoveBy ? Kind.Move : k;

    void Apply(float t)
    {
        bool end = t >= 1f;
        switch (kind)
        {
            case Kind.Move: case Kind.MoveBy: transform.position = end ? to : Vector3.Lerp(from, to, t); break;
            case Kind.Scale: transform.localScale = end ? to : Vector3.Lerp(from, to, t); break;
            case Kind.Rotate:
                transform.eulerAngles = end ? to : new Vector3(Angle(from.x, to.x, t), Angle(from.y, to.y, t), Angle(from.z, to.z, t));
                break;
            case Kind.Color: case Kind.Fade: SetColor(end ? colorTo : Color.Lerp(colorFrom, colorTo, t)); break;
            // The jitter keeps its full amount for the whole tween, whereas iTween's ShakePosition
            // lets the shake die down as the tween nears its end.
            case Kind.Shake: transform.position = end ? from : from + new Vector3(Jitter(to.x), Jitter(to.y), Jitter(to.z)); break;
        }
    }

    // Turns the short way round from a towards b.
    static float Angle(float a, float b, float t) => a + (((b - a) % 360f + 540f) % 360f - 180f) * t;

    static float Jitter(float amount) => (float)(shakeRandom.NextDouble() * 2.0 - 1.0) * amount;

    Color GetColor()
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (sprite != null) return sprite.color;
        Graphic graphic = GetComponent<Graphic>();
        return graphic != null ? graphic.color : Color.white;
    }

    void SetColor(Color c)
    {
        // Only this object's own SpriteRenderer or Graphic changes; iTween's ColorTo and FadeTo
        // also tween the children unless includechildren is false.
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (sprite != null) { sprite.color = c; return; }
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null) graphic.color = c;
    }

    void Complete()
    {
        enabled = false;
        Destroy(this);
        string method = args["onComplete"] as string;
        if (string.IsNullOrEmpty(method)) return;
        GameObject receiver = args.ContainsKey("onCompleteTarget") ? args["onCompleteTarget"] as GameObject : gameObject;
        if (receiver == null) return;
        if (args.ContainsKey("onCompleteParams"))
            receiver.SendMessage(method, args["onCompleteParams"], SendMessageOptions.DontRequireReceiver);
        else
            receiver.SendMessage(method);
    }
}
