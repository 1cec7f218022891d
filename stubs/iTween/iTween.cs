// Stand-in for the iTween tweening library: MoveTo and ValueTo run as a component on the target over the simulated
// clock and call their callbacks by method name (SendMessage).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private string _kind;
	private Hashtable _args;
	private float _time;
	private string _easeType;
	private bool _ignoreTimeScale;
	private bool _isLocal;
	private bool _isStarted;
	private float _elapsed;
	private Vector3 _from;
	private Vector3 _to;
	private float _fromValue;
	private float _toValue;

	/// <summary>
	/// Keys and values in pairs.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hashtable = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hashtable[args[i]] = args[i + 1];
		}
		return hashtable;
	}

	/// <summary>
	/// Keys (any case): position, y, islocal, time, easetype, ignoretimescale, oncomplete.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "move", args);
	}

	/// <summary>
	/// Keys (any case): from, to (floats), time, easetype, ignoretimescale, onupdate (gets the value), oncomplete.
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, "value", args);
	}

	private static void Launch(GameObject target, string kind, Hashtable args)
	{
		Hashtable cleanArgs = new Hashtable();
		foreach (DictionaryEntry entry in args)
		{
			cleanArgs[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		}

		// A new tween of the same kind replaces the one running on the target.
		foreach (iTween running in target.transform.GetComponents<iTween>())
		{
			if (running._kind == kind)
			{
				Destroy(running);
				running._kind = null;
			}
		}

		iTween tween = target.AddComponent<iTween>();
		tween._kind = kind;
		tween._args = cleanArgs;
		tween._time = cleanArgs.ContainsKey("time") ? Convert.ToSingle(cleanArgs["time"]) : 1f;
		tween._easeType = cleanArgs.ContainsKey("easetype") ? cleanArgs["easetype"].ToString() : "easeOutExpo";
		tween._ignoreTimeScale = cleanArgs.ContainsKey("ignoretimescale") && (bool)cleanArgs["ignoretimescale"];
		tween._isLocal = cleanArgs.ContainsKey("islocal") && (bool)cleanArgs["islocal"];
	}

	private void Update()
	{
		if (_kind == null)
		{
			return;
		}

		float deltaTime = _ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		_elapsed += deltaTime;
		if (!_isStarted)
		{
			_isStarted = true;
			Begin();
		}

		float percent = _time <= 0f ? 1f : Math.Min(1f, _elapsed / _time);
		float eased = Ease(_easeType, percent);
		if (_kind == "move")
		{
			Vector3 position = _from + (_to - _from) * eased;
			if (_isLocal)
			{
				transform.localPosition = position;
			}
			else
			{
				transform.position = position;
			}
		}
		else
		{
			Send("onupdate", _fromValue + (_toValue - _fromValue) * eased);
		}

		if (percent >= 1f)
		{
			_kind = null;
			Destroy(this);
			Send("oncomplete", null);
		}
	}

	private void Begin()
	{
		if (_kind == "move")
		{
			_from = _isLocal ? transform.localPosition : transform.position;
			_to = _args.ContainsKey("position") ? (Vector3)_args["position"] : _from;
			if (_args.ContainsKey("y")) _to.y = Convert.ToSingle(_args["y"]);
		}
		else
		{
			_fromValue = Convert.ToSingle(_args["from"]);
			_toValue = Convert.ToSingle(_args["to"]);
		}
	}

	/// <summary>
	/// Calls the method named by the key on this object, if it has one.
	/// </summary>
	private void Send(string key, object value)
	{
		if (!_args.ContainsKey(key))
		{
			return;
		}
		gameObject.SendMessage(_args[key].ToString(), value, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The curves the game asks for; easeOutExpo is iTween's default. Any other name runs linear.
	/// </summary>
	private static float Ease(string easeType, float t)
	{
		switch (easeType)
		{
			case "easeOutExpo":
				return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
			case "easeOutElastic":
				return t <= 0f || t >= 1f ? t : MathF.Pow(2f, -10f * t) * MathF.Sin((t - 0.075f) * (2f * MathF.PI) / 0.3f) + 1f;
			default:
				return t;
		}
	}
}
