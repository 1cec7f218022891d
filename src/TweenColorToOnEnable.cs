/*
 * On each enable, sets the sprite to startColor, then tweens it with LeanTween to finalColor over
 * time seconds, after delay, with the chosen ease.
 */
using UnityEngine;
using UnityEngine.Serialization;

[RequireComponent(typeof(SpriteRenderer))]
public class TweenColorToOnEnable : MonoBehaviour {
    public Color startColor;
    public Color finalColor;
    public float delay;
    [FormerlySerializedAs("speed")]
    public float time = 0.3f;
    [FormerlySerializedAs("tweenType")]
    public LeanTweenType easeType;

    private SpriteRenderer _spriteRenderer;

    private void Awake() {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void OnEnable() {
        // Setting the colour first makes every re-enable replay from startColor.
        _spriteRenderer.color = startColor;
        LeanTween.color(gameObject, finalColor, time).setDelay(delay).setEase(easeType);
    }
}
