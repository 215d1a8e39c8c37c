// Stand-in for iTween (global): MoveTo, ScaleTo, FadeTo and ShakePosition add a tween to the target object that does its
// work over time (linear), then calls "oncomplete" on "oncompletetarget" (default the target) by SendMessage.
// Keys are case-insensitive; "speed" overrides "time"; a new tween of the same kind replaces the running one.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        /// <summary>
        /// Every tween here runs linear and no easetype key is read, whereas iTween's default ease
        /// is easeOutExpo.
        /// </summary>
        linear,
        easeOutCubic,
        easeInOutExpo,
        easeInOutCirc
    }

    public enum LoopType
    {
        /// <summary>
        /// Only none exists and looptype is never read; iTween also has loop and pingPong.
        /// </summary>
        none
    }

    private string _type;
    private Hashtable _args;
    private float _elapsed;
    private float _time;
    private bool _running;
    private Vector3 _from;
    private Vector3 _to;
    private Renderer[] _renderers;
    private float[] _fromAlpha;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        for (var i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Launch(target, "scale", Hash("scale", scale, "time", time));
    }

    public static void FadeTo(GameObject target, Hashtable args)
    {
        Launch(target, "fade", args);
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Launch(target, "shake", Hash("amount", amount, "time", time));
    }

    /// <summary>
    /// DrawLine and DrawPath draw nothing here; iTween draws them with Gizmos.
    /// </summary>
    public static void DrawLine(Transform[] line, Color color)
    {
    }

    public static void DrawPath(Transform[] path)
    {
    }

    private static void Launch(GameObject target, string type, Hashtable args)
    {
        var cleaned = new Hashtable();
        foreach (DictionaryEntry entry in args)
        {
            cleaned[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
        }
        foreach (var other in target.GetComponents<iTween>())
        {
            if (other._type == type)
            {
                Destroy(other);
            }
        }
        var tween = target.AddComponent<iTween>();
        tween._type = type;
        tween._args = cleaned;
    }

    private float Float(string key, float defaultValue)
    {
        return _args.Contains(key) ? System.Convert.ToSingle(_args[key]) : defaultValue;
    }

    private Vector3 Target(string key, Vector3 current)
    {
        if (_args.Contains(key))
        {
            var value = _args[key];
            return value is Transform ? ((Transform)value).position : (Vector3)value;
        }
        return new Vector3(Float("x", current.x), Float("y", current.y), Float("z", current.z));
    }

    private void Begin()
    {
        _time = Float("time", 1);
        switch (_type)
        {
            case "move":
                _from = transform.position;
                _to = Target("position", _from);
                if (_args.Contains("speed"))
                {
                    _time = Vector3.Distance(_from, _to) / Float("speed", 1);
                }
                break;
            case "scale":
                _from = transform.localScale;
                _to = Target("scale", _from);
                break;
            case "shake":
                _from = transform.position;
                _to = Target("amount", Vector3.zero);
                break;
            case "fade":
                _renderers = GetComponentsInChildren<Renderer>();
                _fromAlpha = new float[_renderers.Length];
                for (var i = 0; i < _renderers.Length; i++)
                {
                    _fromAlpha[i] = _renderers[i].material.color.a;
                }
                break;
        }
    }

    private void Apply(float t)
    {
        switch (_type)
        {
            case "move":
                transform.position = Vector3.Lerp(_from, _to, t);
                break;
            case "scale":
                transform.localScale = Vector3.Lerp(_from, _to, t);
                break;
            case "shake":
                var range = _to * (1 - t);
                transform.position = _from + new Vector3(Random.Range(-range.x, range.x), Random.Range(-range.y, range.y), Random.Range(-range.z, range.z));
                break;
            case "fade":
                var alpha = Float("alpha", Float("amount", 0));
                for (var i = 0; i < _renderers.Length; i++)
                {
                    var color = _renderers[i].material.color;
                    color.a = Mathf.Lerp(_fromAlpha[i], alpha, t);
                    _renderers[i].material.color = color;
                }
                break;
        }
    }

    private void Update()
    {
        _elapsed += Time.deltaTime;
        var delay = Float("delay", 0);
        if (_elapsed < delay)
        {
            return;
        }
        if (!_running)
        {
            _running = true;
            Begin();
        }
        var t = _time > 0 ? Mathf.Clamp01((_elapsed - delay) / _time) : 1;
        Apply(t);
        if (t < 1)
        {
            return;
        }
        Destroy(this);
        var method = _args["oncomplete"] as string;
        if (method != null)
        {
            var target = _args["oncompletetarget"] as GameObject ?? gameObject;
            target.SendMessage(method, _args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        }
    }
}
