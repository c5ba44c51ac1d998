// A small working replacement for the iTween tweening plugin, written from its callers in src/ (not from its
// maker's code). Each call adds an iTween component to the tweened object, which eases the object's state from
// where it was at the start to the target over "time" seconds (1 when missing) after "delay", then sends oncomplete.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutBounce, easeOutElastic }

    Hashtable args;
    Action<iTween> begin;
    Action<float> apply;
    float time, delay, elapsed;
    bool local, stopped;
    EaseType ease;

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, t =>
    {
        Vector3 a = t.Pos(t.transform);
        if (args["path"] is Transform[] points)
        {
            Vector3[] pts = new Vector3[points.Length + 1];
            pts[0] = a;
            for (int i = 0; i < points.Length; i++) pts[i + 1] = t.Pos(points[i]);
            t.apply = e =>
            {
                float f = e * (pts.Length - 1);
                int i = Math.Clamp((int)Math.Floor(f), 0, pts.Length - 2);
                t.SetPos(Mix(pts[i], pts[i + 1], f - i));
            };
        }
        else
        {
            Vector3 b = (Vector3)args["position"];
            t.apply = e => t.SetPos(Mix(a, b, e));
        }
    });

    public static void MoveTo(GameObject target, Vector3 position, float time) =>
        MoveTo(target, new Hashtable { { "position", position }, { "time", time } });

    public static void MoveBy(GameObject target, Hashtable args) => Launch(target, args, t =>
    {
        Vector3 a = t.Pos(t.transform), b = a + (Vector3)args["amount"];
        t.apply = e => t.SetPos(Mix(a, b, e));
    });

    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, t =>
    {
        Vector3 a = t.Angles(), r = (Vector3)args["rotation"];
        t.Turn(a, a + new Vector3(Delta(a.x, r.x), Delta(a.y, r.y), Delta(a.z, r.z)));
    });

    public static void RotateBy(GameObject target, Hashtable args) =>
        Launch(target, args, t => t.Turn(t.Angles(), t.Angles() + (Vector3)args["amount"] * 360));

    public static void RotateAdd(GameObject target, Hashtable args) =>
        Launch(target, args, t => t.Turn(t.Angles(), t.Angles() + (Vector3)args["amount"]));

    public static void ColorTo(GameObject target, Hashtable args) => Launch(target, args, t =>
    {
        Color b = (Color)args["color"];
        foreach (Renderer r in t.GetComponentsInChildren<Renderer>())
        {
            Material m = r.material;
            Color a = m.color;
            t.apply += e => m.color = Mix(a, b, e);
        }
        foreach (Graphic g in t.GetComponentsInChildren<Graphic>())
        {
            Color a = g.color;
            t.apply += e => g.color = Mix(a, b, e);
        }
        t.apply ??= e => { };
    });

    public static void ColorTo(GameObject target, Color color, float time) =>
        ColorTo(target, new Hashtable { { "color", color }, { "time", time } });

    /// <summary>
    /// Here FadeTo is ColorTo, so it reads the "color" key and tweens all four channels. iTween's
    /// FadeTo reads "alpha" and changes only alpha.
    /// </summary>
    public static void FadeTo(GameObject target, Hashtable args) => ColorTo(target, args);

    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, args, t =>
    {
        float a = Convert.ToSingle(args["from"]), b = Convert.ToSingle(args["to"]);
        t.apply = e =>
        {
            if (args["onupdate"] is string update) t.SendMessage(update, a * (1 - e) + b * e);
        };
    });

    public static void AudioTo(GameObject target, float volume, float pitch, float time) =>
        Launch(target, new Hashtable { { "time", time } }, t =>
        {
            AudioSource s = t.GetComponent<AudioSource>();
            float v = s.volume, p = s.pitch;
            t.apply = e =>
            {
                s.volume = v * (1 - e) + volume * e;
                s.pitch = p * (1 - e) + pitch * e;
            };
        });

    public static void ShakePosition(GameObject target, Vector3 amount, float time) =>
        Launch(target, new Hashtable { { "time", time } }, t =>
        {
            Vector3 a = t.Pos(t.transform);
            t.apply = e => t.SetPos(e >= 1 ? a : a + new Vector3(amount.x * Random.Range(-1f, 1f),
                amount.y * Random.Range(-1f, 1f), amount.z * Random.Range(-1f, 1f)) * (1 - e));
        });

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>())
        {
            if (t.stopped) continue;
            t.stopped = true;
            Destroy(t);
        }
    }

    /// <summary>
    /// Only time, delay, islocal, easetype, path, position, amount, rotation, color, from, to,
    /// onupdate, oncomplete and oncompletetarget are read. iTween options such as looptype, speed
    /// or onstart have no effect here.
    /// </summary>
    static void Launch(GameObject target, Hashtable args, Action<iTween> begin)
    {
        iTween t = target.AddComponent<iTween>();
        t.args = args;
        t.begin = begin;
        t.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1;
        t.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0;
        t.local = args.Contains("islocal") && (bool)args["islocal"];
        // The ease defaults to linear, whereas iTween defaults to easeOutExpo. easetype must be an
        // EaseType value here, because a string name as iTween accepts would fail the cast.
        t.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        if (t.delay <= 0) begin(t);
    }

    void Update()
    {
        if (stopped) return;
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        // A delayed tween records its start state only once the delay has passed, so moves made
        // during the delay become the new starting point.
        if (apply == null) begin(this);
        float f = (elapsed - delay) / time;
        if (f < 1)
        {
            apply(Ease(f));
            return;
        }
        apply(1);
        stopped = true;
        Destroy(this);
        if (args["oncomplete"] is string complete)
            (args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject).SendMessage(complete);
    }

    Vector3 Pos(Transform t) => local ? t.localPosition : t.position;

    void SetPos(Vector3 v)
    {
        if (local) transform.localPosition = v;
        else transform.position = v;
    }

    Vector3 Angles() => local ? transform.localEulerAngles : transform.eulerAngles;

    void Turn(Vector3 a, Vector3 b) => apply = e =>
    {
        if (local) transform.localEulerAngles = Mix(a, b, e);
        else transform.eulerAngles = Mix(a, b, e);
    };

    static float Delta(float a, float b) => ((b - a) % 360 + 540) % 360 - 180;

    static Vector3 Mix(Vector3 a, Vector3 b, float e) => a * (1 - e) + b * e;

    static Color Mix(Color a, Color b, float e) =>
        new Color(a.r * (1 - e) + b.r * e, a.g * (1 - e) + b.g * e, a.b * (1 - e) + b.b * e, a.a * (1 - e) + b.a * e);

    float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return t * (2 - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
            case EaseType.easeOutBounce:
                if (t < 1 / 2.75f) return 7.5625f * t * t;
                if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
                if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
                return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
            case EaseType.easeOutElastic: return 1 + (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3));
            default: return t;
        }
    }
}
