// Stand-in for the iTween tweening asset: the tweens the game starts, run linearly frame by frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    private string method;
    private Hashtable args;
    private float elapsed;
    private Vector3 from;
    private Quaternion fromRotation;

    // Keys are case-insensitive: callers write both "oncomplete" and "onComplete".
    public static Hashtable Hash(params object[] args)
    {
        Hashtable Table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i += 2)
        {
            Table[args[i]] = args[i + 1];
        }
        return Table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "MoveTo", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "RotateTo", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "ScaleTo", args); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "ValueTo", args); }

    internal static void Launch(GameObject target, string method, Hashtable args)
    {
        iTween Tween = target.AddComponent<iTween>();
        Tween.method = method;
        Tween.args = args;
        Tween.from = method == "ScaleTo" ? target.transform.localScale : target.transform.position;
        Tween.fromRotation = target.transform.rotation;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        // Unlike iTween, which defaults "time" to one second and also takes a Vector3 for
        // "position" or "rotation", this stub needs "time" and a Transform.
        float Time01 = Math.Min(1f, elapsed / Convert.ToSingle(args["time"]));
        switch (method)
        {
            case "MoveTo":
                transform.position = from + (((Transform)args["position"]).position - from) * Time01;
                break;
            case "RotateTo":
                Quaternion To = ((Transform)args["rotation"]).rotation;
                transform.rotation = new Quaternion(Lerp(fromRotation.x, To.x, Time01), Lerp(fromRotation.y, To.y, Time01), Lerp(fromRotation.z, To.z, Time01), Lerp(fromRotation.w, To.w, Time01));
                break;
            case "ScaleTo":
                Vector3 Scale = new Vector3(Convert.ToSingle(args["x"]), Convert.ToSingle(args["y"]), Convert.ToSingle(args["z"]));
                transform.localScale = from + (Scale - from) * Time01;
                break;
            case "ValueTo":
                float Value = Lerp(Convert.ToSingle(args["from"]), Convert.ToSingle(args["to"]), Time01);
                ((GameObject)args["onupdatetarget"]).SendMessage((string)args["onupdate"], Value);
                break;
        }
        if (Time01 >= 1f)
        {
            Destroy(this);
            if (args["oncomplete"] != null)
                ((GameObject)(args["oncompletetarget"] ?? gameObject)).SendMessage((string)args["oncomplete"]);
        }
    }

    private static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
}

// Stand-in for iTween's visual editor component: a tween named by its method and arguments, started by Play.
public class iTweenEvent : MonoBehaviour
{
    public string method;
    public Hashtable args;

    public void Play()
    {
        iTween.Launch(gameObject, method, args);
    }
}
