// Stand-in for the iTween library: a tween is a component on its target that moves, scales, rotates
// or fades it over its time on the virtual clock (linearly; the ease type is kept only as a name),
// then sets the end value and calls its "oncomplete" method by name on "oncompletetarget".
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInQuad,
        easeInCubic,
        easeOutSine,
        easeOutCirc,
        easeInBack,
        easeOutBack,
        easeOutBounce,
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong,
    }

    enum Kind
    {
        Move,
        Scale,
        Rotate,
        Fade,
    }

    Kind kind;
    Hashtable args;
    bool isLocal;
    Vector3 from;
    Vector3 to;
    float time;
    float delay;
    float elapsed;
    bool loop;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3[] path = args["path"] as Vector3[];
        // Only the path's last point is used, so the object moves straight there; iTween follows
        // the whole path.
        object position = path != null ? path[path.Length - 1] : args["position"];
        Vector3 to = position is Transform ? ((Transform)position).position : (Vector3)position;
        launch(target, Kind.Move, args, to);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        object scale = args["scale"];
        launch(target, Kind.Scale, args, scale is Transform ? ((Transform)scale).localScale : (Vector3)scale);
    }

    public static void RotateAdd(GameObject target, Hashtable args)
    {
        launch(target, Kind.Rotate, args, target.transform.localEulerAngles + (Vector3)args["amount"]);
    }

    public static void FadeTo(GameObject target, Hashtable args)
    {
        // A fade runs its time and calls back but changes nothing visible, since current ignores
        // Kind.Fade; iTween fades the object's alpha.
        launch(target, Kind.Fade, args, Vector3.zero);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.ComponentsOf<iTween>())
        {
            Destroy(tween);
            tween.enabled = false;
        }
    }

    /// <summary>
    /// This draws nothing, whereas iTween draws the path as gizmo lines.
    /// </summary>
    public static void DrawPath(Vector3[] path)
    {
    }

    static float number(Hashtable args, string key, float fallback)
    {
        return args.Contains(key) ? System.Convert.ToSingle(args[key]) : fallback;
    }

    static void launch(GameObject target, Kind kind, Hashtable args, Vector3 to)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.isLocal = args.Contains("islocal") ? (bool)args["islocal"] : kind != Kind.Move;
        tween.from = tween.current;
        tween.to = to;
        tween.delay = number(args, "delay", 0f);
        // Any looptype restarts from the beginning in Update, so pingPong also jumps back here
        // instead of reversing as it does in iTween.
        tween.loop = args.Contains("looptype") || args.Contains("loopType");
        float distance = Vector3.Distance(tween.from, to);
        tween.time = args.Contains("speed") ? distance / number(args, "speed", 1f) : number(args, "time", 1f);
    }

    Vector3 current
    {
        get
        {
            switch (kind)
            {
                case Kind.Move:
                    return isLocal ? transform.localPosition : transform.position;
                case Kind.Scale:
                    return transform.localScale;
                case Kind.Rotate:
                    return transform.localEulerAngles;
                default:
                    return Vector3.zero;
            }
        }
        set
        {
            switch (kind)
            {
                case Kind.Move:
                    if (isLocal)
                    {
                        transform.localPosition = value;
                    }
                    else
                    {
                        transform.position = value;
                    }
                    break;
                case Kind.Scale:
                    transform.localScale = value;
                    break;
                case Kind.Rotate:
                    transform.localEulerAngles = value;
                    break;
            }
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        float t = time <= 0 ? 1f : (elapsed - delay) / time;
        if (loop && t >= 1f)
        {
            elapsed = delay;
            t = 0f;
        }
        current = Vector3.Lerp(from, to, t);
        call("onupdate", "onupdatetarget");
        if (t >= 1f)
        {
            enabled = false;
            Destroy(this);
            call("oncomplete", "oncompletetarget");
        }
    }

    void call(string methodKey, string targetKey)
    {
        if (args.Contains(methodKey))
        {
            GameObject go = args[targetKey] as GameObject ?? gameObject;
            go.SendMessage((string)args[methodKey], args[methodKey + "params"]);
        }
    }
}
