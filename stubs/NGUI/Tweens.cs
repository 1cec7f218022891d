// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenColor); NGUI is a UI plug-in not available here.
using UnityEngine;

// Plays once forward while enabled, on unscaled time (NGUI's default): waits delay, then goes from 0 to 1 over
// duration and disables itself.
public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;

	private float _factor;
	private float _delayLeft;
	private bool _begun;

	public void PlayForward()
	{
		enabled = true;
	}

	public void ResetToBeginning()
	{
		_begun = false;
		_factor = 0f;
		Sample(0f);
	}

	protected void Update()
	{
		float delta = Time.unscaledDeltaTime;
		if (!_begun)
		{
			_begun = true;
			_delayLeft = delay;
		}
		if (_delayLeft > 0f)
		{
			_delayLeft -= delta;
			return;
		}

		_factor = duration > 0f ? _factor + delta / duration : 1f;
		if (_factor >= 1f)
		{
			_factor = 1f;
			Sample(1f);
			_begun = false;
			enabled = false;
			return;
		}
		Sample(_factor);
	}

	protected abstract void Sample(float factor);
}

// Tweens the alpha of the widget or panel on the same object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float factor)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null)
			rect.alpha = Mathf.Lerp(from, to, factor);
	}
}

// Tweens the colour of the widget on the same object.
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color = new Color(from.r + (to.r - from.r) * factor, from.g + (to.g - from.g) * factor,
				from.b + (to.b - from.b) * factor, from.a + (to.a - from.a) * factor);
	}

	// Tweens go's widget from its current colour to color over duration.
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = go.GetComponent<TweenColor>();
		if (tween == null)
			tween = go.AddComponent<TweenColor>();
		UIWidget widget = go.GetComponent<UIWidget>();
		tween.from = widget != null ? widget.color : tween.to;
		tween.to = color;
		tween.duration = duration;
		tween.ResetToBeginning();
		tween.PlayForward();
		if (duration <= 0f)
		{
			tween.Sample(1f);
			tween.enabled = false;
		}
		return tween;
	}
}
