// iTween replacement, not the iTween library: a small working stand-in written from the game's calls.
// Each ValueTo or ShakePosition is a component of its own on the target, so several tweens on one object
// run side by side; the engine's Update steps them and they remove themselves when done.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInOutSine
    }

    Hashtable args;
    bool isShake;
    Vector3 startPosition;
    float elapsed;

    /// <summary>Pairs of key and value.</summary>
    public static Hashtable Hash(params object[] keysAndValues)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
        {
            table[keysAndValues[i]] = keysAndValues[i + 1];
        }
        return table;
    }

    /// <summary>Each frame sends the eased value between "from" and "to" to "onupdate" on "onupdatetarget",
    /// ends on exactly "to", then sends "oncomplete" to the target.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false);
    }

    /// <summary>Moves the target by random offsets within "amount" for "time" seconds, puts it back, then
    /// sends "oncomplete" to the target.</summary>
    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, args, true);
    }

    static void Launch(GameObject target, Hashtable args, bool isShake)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.isShake = isShake;
        tween.startPosition = target.transform.localPosition;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float progress = Mathf.Clamp(elapsed / System.Convert.ToSingle(args["time"] ?? 1f), 0f, 1f);
        if (isShake)
        {
            Vector3 amount = (Vector3)args["amount"];
            transform.localPosition = progress < 1f ? startPosition + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z)) : startPosition;
        }
        else
        {
            float from = System.Convert.ToSingle(args["from"]), to = System.Convert.ToSingle(args["to"]);
            float eased = (EaseType)(args["easetype"] ?? EaseType.linear) == EaseType.easeInOutSine ? (1f - (float)System.Math.Cos(System.Math.PI * progress)) / 2f : progress;
            ((GameObject)(args["onupdatetarget"] ?? gameObject)).SendMessage((string)args["onupdate"], progress < 1f ? from + (to - from) * eased : to);
        }
        if (progress >= 1f)
        {
            enabled = false;
            Destroy(this);
            if (args["oncomplete"] is string method)
            {
                gameObject.SendMessage(method);
            }
        }
    }
}
