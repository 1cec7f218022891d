// Stand-in for the LeanTween tweening library: move, scale, rotate and colour tweens and delayed calls, run each frame
// over the simulated (scaled) clock by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
	easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc,
	easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, easeSpring, easeShake,
	punch, once, clamp, pingPong, animationCurve
}

/// <summary>
/// One tween: what it changes (apply, with the eased fraction 0..1), how long, after what delay, with which curve.
/// </summary>
public class LTDescr
{
	internal GameObject target;
	internal float time;
	internal float delay;
	internal float elapsed;
	internal LeanTweenType easeType = LeanTweenType.linear;
	// begin runs when the delay is over: it reads the start value and returns apply.
	internal Func<Action<float>> begin;
	internal Action<float> apply;
	internal Action onComplete;

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setEase(LeanTweenType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}
}

public class LeanTween : MonoBehaviour
{
	private static LeanTween _runner;

	private readonly List<LTDescr> _tweens = new List<LTDescr>();

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		Transform tf = gameObject.transform;
		return Add(gameObject, time, delegate
		{
			Vector3 from = tf.position;
			return delegate(float eased) { tf.position = from + (to - from) * eased; };
		});
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		Transform tf = gameObject.transform;
		return Add(gameObject, time, delegate
		{
			Vector3 from = tf.localPosition;
			return delegate(float eased) { tf.localPosition = from + (to - from) * eased; };
		});
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		Transform tf = gameObject.transform;
		return Add(gameObject, time, delegate
		{
			Vector3 from = tf.localScale;
			return delegate(float eased) { tf.localScale = from + (to - from) * eased; };
		});
	}

	/// <summary>
	/// Turns each angle the short way round.
	/// </summary>
	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
	{
		Transform tf = gameObject.transform;
		return Add(gameObject, time, delegate
		{
			Vector3 from = tf.localEulerAngles;
			Vector3 turn = new Vector3(ShortAngle(to.x - from.x), ShortAngle(to.y - from.y), ShortAngle(to.z - from.z));
			return delegate(float eased) { tf.localEulerAngles = from + turn * eased; };
		});
	}

	/// <summary>
	/// The colour of the object's SpriteRenderer.
	/// </summary>
	public static LTDescr color(GameObject gameObject, Color to, float time)
	{
		SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		return Add(gameObject, time, delegate
		{
			Color from = spriteRenderer.color;
			return delegate(float eased) { spriteRenderer.color = new Color(from.r + (to.r - from.r) * eased, from.g + (to.g - from.g) * eased, from.b + (to.b - from.b) * eased, from.a + (to.a - from.a) * eased); };
		});
	}

	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		LTDescr tween = Add(null, 0f, delegate { return delegate(float eased) { }; });
		tween.delay = delayTime;
		tween.onComplete = callback;
		return tween;
	}

	private static LTDescr Add(GameObject target, float time, Func<Action<float>> begin)
	{
		if (_runner == null)
		{
			GameObject go = new GameObject("LeanTween");
			DontDestroyOnLoad(go);
			_runner = go.AddComponent<LeanTween>();
		}
		LTDescr tween = new LTDescr { target = target, time = time, begin = begin };
		_runner._tweens.Add(tween);
		return tween;
	}

	private void Update()
	{
		float deltaTime = Time.deltaTime;
		// Tweens added by a callback start next frame.
		List<LTDescr> tweens = new List<LTDescr>(_tweens);
		foreach (LTDescr tween in tweens)
		{
			if (!ReferenceEquals(tween.target, null) && tween.target == null)
			{
				_tweens.Remove(tween);
				continue;
			}
			tween.elapsed += deltaTime;
			if (tween.elapsed < tween.delay)
			{
				continue;
			}
			if (tween.apply == null)
			{
				tween.apply = tween.begin();
			}
			float percent = tween.time <= 0f ? 1f : Math.Min(1f, (tween.elapsed - tween.delay) / tween.time);
			tween.apply(Ease(tween.easeType, percent));
			if (percent >= 1f)
			{
				_tweens.Remove(tween);
				if (tween.onComplete != null)
				{
					tween.onComplete();
				}
			}
		}
	}

	/// <summary>
	/// Each "easeIn" curve, its mirror for "easeOut" and both halves for "easeInOut"; linear for the other types.
	/// </summary>
	private static float Ease(LeanTweenType easeType, float t)
	{
		// easeSpring, easeShake, punch and animationCurve fall through to linear in this stub,
		// while LeanTween gives each of them its own curve.
		string name = easeType.ToString();
		if (name.StartsWith("easeInOut"))
		{
			string curve = name.Substring(9);
			return t < 0.5f ? EaseIn(curve, 2f * t) / 2f : 1f - EaseIn(curve, 2f - 2f * t) / 2f;
		}
		if (name.StartsWith("easeIn"))
		{
			return EaseIn(name.Substring(6), t);
		}
		if (name.StartsWith("easeOut"))
		{
			return 1f - EaseIn(name.Substring(7), 1f - t);
		}
		return t;
	}

	private static float EaseIn(string curve, float t)
	{
		switch (curve)
		{
			case "Quad": return t * t;
			case "Cubic": return t * t * t;
			case "Quart": return t * t * t * t;
			case "Quint": return t * t * t * t * t;
			case "Sine": return 1f - MathF.Cos(t * MathF.PI / 2f);
			case "Expo": return t <= 0f ? 0f : MathF.Pow(2f, 10f * t - 10f);
			case "Circ": return 1f - MathF.Sqrt(1f - t * t);
			case "Back": return 2.70158f * t * t * t - 1.70158f * t * t;
			case "Elastic": return t <= 0f || t >= 1f ? t : -MathF.Pow(2f, 10f * t - 10f) * MathF.Sin((10f * t - 10.75f) * 2f * MathF.PI / 3f);
			case "Bounce": return 1f - BounceOut(1f - t);
			default: return t;
		}
	}

	/// <summary>
	/// The same angle in -180..180.
	/// </summary>
	private static float ShortAngle(float degrees)
	{
		degrees %= 360f;
		return degrees > 180f ? degrees - 360f : degrees < -180f ? degrees + 360f : degrees;
	}

	private static float BounceOut(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
