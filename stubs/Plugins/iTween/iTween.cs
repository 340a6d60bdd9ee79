// Stand-in of the iTween asset: MoveTo and MoveFrom move an object's x (local with isLocal) over time
// after a delay; ValueTo sends the values from "from" to "to" to an onupdate method. Keys it does not
// know are ignored. Written from the scripts' calls.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// This stub has only three ease types, while iTween's EaseType has many more, so a script
    /// naming another one does not compile against it.
    /// </summary>
    public enum EaseType { linear, easeOutCubic, easeInOutCubic }

    Hashtable args;
    bool isLocal, ignoreTimeScale, isValue;
    float from, to, duration, delay, elapsed;
    EaseType ease;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, false, false);

    public static void MoveFrom(GameObject target, Hashtable args) => Launch(target, args, true, false);

    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, args, false, true);

    static float Number(Hashtable args, string key, float fallback) =>
        args.ContainsKey(key) ? System.Convert.ToSingle(args[key], System.Globalization.CultureInfo.InvariantCulture) : fallback;

    static void Launch(GameObject target, Hashtable args, bool reverse, bool isValue)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.isValue = isValue;
        tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        tween.ignoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
        tween.duration = Number(args, "time", 1f);
        tween.delay = Number(args, "delay", 0f);
        // With no easetype key, this stub eases with easeOutCubic, unlike iTween, whose default
        // ease type is easeOutExpo.
        tween.ease = args.ContainsKey("easetype") && args["easetype"] is EaseType e ? e : EaseType.easeOutCubic;
        if (isValue)
        {
            tween.from = Number(args, "from", 0f);
            tween.to = Number(args, "to", 1f);
            return;
        }
        float current = tween.isLocal ? target.transform.localPosition.x : target.transform.position.x;
        float x = Number(args, "x", current);
        tween.from = reverse ? x : current;
        tween.to = reverse ? current : x;
        if (reverse)
            tween.Apply(tween.from);
    }

    void Update()
    {
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (elapsed < delay)
            return;
        float t = duration <= 0 ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
        Apply(from + (to - from) * Eased(t));
        if (t >= 1f)
            Destroy(this);
    }

    float Eased(float t)
    {
        switch (ease)
        {
            case EaseType.easeOutCubic:
                return 1 - (1 - t) * (1 - t) * (1 - t);
            case EaseType.easeInOutCubic:
                return t < 0.5f ? 4 * t * t * t : 1 - (-2 * t + 2) * (-2 * t + 2) * (-2 * t + 2) / 2;
            default:
                return t;
        }
    }

    void Apply(float value)
    {
        if (isValue)
        {
            GameObject receiver = args["onupdatetarget"] as GameObject ?? gameObject;
            if (args["onupdate"] is string method)
                receiver.SendMessage(method, value);
            return;
        }
        if (isLocal)
        {
            Vector3 p = transform.localPosition;
            p.x = value;
            transform.localPosition = p;
        }
        else
        {
            Vector3 p = transform.position;
            p.x = value;
            transform.position = p;
        }
    }
}
