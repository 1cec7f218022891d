/*
 * Each time the object is enabled, fades the widget from startAlpha to the alpha it had at Awake.
 * It adds a TweenAlpha component if none exists.
 */
using UnityEngine;
using UnityEngine.Serialization;

[RequireComponent(typeof(UIWidget))]
public class TweenAlphaOnEnable : MonoBehaviour {
    [RangeAttribute(0, 1)]
    [FormerlySerializedAs("_startingAlpha")]
    public float startAlpha;
    public float delay;
    [FormerlySerializedAs("_duration")]
    public float time = 0.5f;

    private TweenAlpha _tweenAlpha;
    private float _finalAlpha;
    private UIWidget _widget;

    private void Awake() {
        _widget = GetComponent<UIWidget>();
        _tweenAlpha = GetComponent<TweenAlpha>();
        if(_tweenAlpha == null) {
            _tweenAlpha = gameObject.AddComponent<TweenAlpha>();
        }
        if(_widget == null || _tweenAlpha == null)
            return;

        // The alpha read here becomes the fade target on every enable.
        _finalAlpha = _widget.alpha;
    }

    private void OnEnable() {
        if(_widget == null || _tweenAlpha == null)
            return;
        
        _tweenAlpha.enabled = true;
        _tweenAlpha.from = startAlpha;
        // Resets the tween to its start before the end value, duration and delay are set and it
        // plays forward.
        _tweenAlpha.ResetToBeginning();
        _tweenAlpha.to = _finalAlpha;
        _tweenAlpha.duration = time;
        _tweenAlpha.delay = delay;
        _tweenAlpha.PlayForward();
    }
}
