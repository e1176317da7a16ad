// Stand-in for the iTween tweening library: the move and punch-scale calls the game makes.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutBack, easeInBack }

    private string kind;
    private Hashtable args;
    private float time, delay, elapsed;
    private bool begun, done;
    private Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        // Real iTween logs an error and returns null for an odd number of arguments. This stub
        // drops the last unpaired argument.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            h[args[i]] = args[i + 1];
        }
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "to", args);
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Launch(target, "from", args);
    }

    public static void MoveAdd(GameObject target, Hashtable args)
    {
        Launch(target, "add", args);
    }

    public static void PunchScale(GameObject target, Hashtable args)
    {
        Launch(target, "punch", args);
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Launch(target, "punch", Hash("amount", amount, "time", time));
    }

    private static void Launch(GameObject target, string kind, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = args;
        t.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        t.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        if (t.delay <= 0f)
        {
            t.Begin();
        }
    }

    private float Arg(string key)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0f;
    }

    private void Begin()
    {
        begun = true;
        from = kind == "punch" ? transform.localScale : transform.position;
        to = from;
        if (kind == "to")
        {
            to = (Vector3)args["position"];
        }
        else if (kind == "from")
        {
            from = (Vector3)args["position"];
            transform.position = from;
        }
        else if (kind == "add")
        {
            // Only the x, y and z keys are read, while real iTween's MoveAdd also accepts an
            // amount vector.
            to = from + new Vector3(Arg("x"), Arg("y"), Arg("z"));
        }
    }

    private void Update()
    {
        if (done)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        if (!begun)
        {
            Begin();
        }
        float p = time > 0f ? Math.Min(1f, (elapsed - delay) / time) : 1f;
        if (kind == "punch")
        {
            Vector3 amount = args.ContainsKey("amount") ? (Vector3)args["amount"] : Vector3.zero;
            float wave = (float)Math.Sin(p * Math.PI * 4) * (1f - p);
            transform.localScale = p < 1f ? from + amount * wave : from;
        }
        else
        {
            // Motion is always linear here. Any easetype argument is ignored, whereas real iTween
            // eases by it.
            transform.position = p < 1f ? Vector3.Lerp(from, to, p) : to;
        }
        if (p >= 1f)
        {
            Finish();
        }
    }

    private void Finish()
    {
        done = true;
        if (args.ContainsKey("oncomplete"))
        {
            GameObject target = args["oncompletetarget"] as GameObject;
            if (target == null)
            {
                target = gameObject;
            }
            string method = (string)args["oncomplete"];
            if (args.ContainsKey("oncompleteparams"))
            {
                target.SendMessage(method, args["oncompleteparams"]);
            }
            else
            {
                target.SendMessage(method);
            }
        }
        Destroy(this);
    }

    private void OnDisable()
    {
        done = true;
        Destroy(this);
    }
}
