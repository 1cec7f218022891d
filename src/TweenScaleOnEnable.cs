/*
 * Records the local scale at Awake; each enable multiplies it by startOffset, then tweens it back
 * to the recorded scale.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TweenScaleOnEnable : MonoBehaviour {
    public float startOffset;
    public float delay;
    [FormerlySerializedAs("speed")]
    public float time = 0.3f;
    [FormerlySerializedAs("tweenType")]
    public LeanTweenType easeType;

    private Vector3 _finalScale;

    private void Awake() {
        _finalScale = transform.localScale;
    }

    private void OnEnable() {
        // For example, a resting scale of 2 with startOffset 0.5 starts at 1 and grows to 2.
        transform.localScale = _finalScale * startOffset;
        LeanTween.scale(gameObject, _finalScale, time).setDelay(delay).setEase(easeType);
    }
}
