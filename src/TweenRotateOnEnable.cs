/*
 * Records the local Euler angles at Awake; each enable turns the object back by startOffset, then
 * tweens it to the recorded angles.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TweenRotateOnEnable : MonoBehaviour {
    public Vector3 startOffset;
    public float delay;
    [FormerlySerializedAs("speed")]
    public float time = 0.3f;
    [FormerlySerializedAs("tweenType")]
    public LeanTweenType easeType;

    private Vector3 _finalDegree;

    private void Awake() {
        _finalDegree = transform.localEulerAngles;
    }

    private void OnEnable() {
        // For example, resting at 90 degrees about Z with an offset of 30, it starts at 60 and
        // turns to 90.
        transform.localEulerAngles -= startOffset;
        LeanTween.rotateLocal(gameObject, _finalDegree, time).setDelay(delay).setEase(easeType);
    }
}
