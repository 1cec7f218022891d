/*
 * Records the local position at Awake as the resting spot; each enable shifts the object by
 * startOffset and tweens it back there.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TweenMoveOnEnable : MonoBehaviour {
    public Vector3 startOffset;
    public float delay;
    [FormerlySerializedAs("speed")]
    public float time = 0.3f;
    [FormerlySerializedAs("tweenType")]
    public LeanTweenType easeType;

    private Vector3 _finalPos;

    private void Awake() {
        _finalPos = transform.localPosition;
    }

    private void OnEnable() {
        // For example, resting at (0,0,0) with an offset of (0,2,0), it starts at (0,2,0) and
        // moves down.
        transform.localPosition += startOffset;
        LeanTween.moveLocal(gameObject, _finalPos, time).setDelay(delay).setEase(easeType);
    }
}
