/*
 * Drives the light switch and the light itself. Toggle slides the switch into view or out of it,
 * and the switch object is deactivated once the hide tween completes. A click flips the light,
 * which updates the renderer, broadcasts the change through GameplayUIManager and passes it to
 * SleepSystem so the pet reacts.
 */
using UnityEngine;

public class LightBulbController : InteractableObject
{
    // =========== Variables ===========
    public SpriteRenderer lightRenderer;
    /// <summary>
    /// Static so other systems, such as SleepSystem.Init, can read the light state directly; Awake
    /// sets it to true.
    /// </summary>
    public static bool lightOn { get; private set; }
    private bool _isLightSwitchShown;

    // =========== Functions ===========
    protected override void Awake()
    {
        base.Awake();

        _instance = this;
        lightOn = true;

        hidePosition = Camera.main.ViewportToWorldPoint(new Vector3(-1f, 1.15f, 10));
        // Stays hidden until Toggle(true) activates it.
        gameObject.SetActive(false);
    }

    private void OnMouseUp()
    {
        lightOn = !lightOn;
        ToggleLight(lightOn);
    }

    public override void Reset()
    {
        Toggle(false);
        // Hides the switch and turns the light back on through the default argument.
        ToggleLight();
    }

    public override void Toggle(bool isShown = true)
    {
        if (isShown)
        {
            gameObject.SetActive(true);
        }

        _isLightSwitchShown = isShown;

        originalPosition =
            Camera.main.ViewportToWorldPoint(new Vector3(0.25f, 0.8f, -Camera.main.transform.position.z));
        // The tween below sets the local position, so both targets are converted into the camera
        // transform's local space.
        originalPosition = Camera.main.transform.InverseTransformPoint(originalPosition);

        hidePosition = Camera.main.ViewportToWorldPoint(new Vector3(0.3f, 2.25f, -Camera.main.transform.position.z));
        hidePosition = Camera.main.transform.InverseTransformPoint(hidePosition);

        var newPosition = isShown ? originalPosition : hidePosition;
        LeanTween.moveLocal(gameObject, newPosition, 0.25f).setEase(LeanTweenType.easeOutCubic).setOnComplete(OnReachedTargetPosition);
    }

    private void OnReachedTargetPosition()
    {
        // The object is deactivated only after the hide tween ends, so the slide-out stays
        // visible.
        if (!_isLightSwitchShown)
        {
            gameObject.SetActive(false);
        }
    }

    private void ToggleLight(bool isShown = true)
    {
        lightRenderer.enabled = isShown;
        lightOn = isShown;
        GameplayUIManager.ToggleLight(isShown);

        // Skipped when no SleepSystem exists in the scene.
        if (SleepSystem.instance != null)
        {
            SleepSystem.instance.SleepCheck(isShown);
        }
    }

    private static LightBulbController _instance;

    public static LightBulbController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LightBulbController>();
            }

            return _instance;
        }
    }
}
