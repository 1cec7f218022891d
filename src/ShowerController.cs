/*
 * Controls the shower head. Toggle slides it in or out with iTween and deactivates it once the
 * hide move completes. Clicking alternates the water stream on and off through ShowerStream. Init
 * turns the stream off and resets the hygiene system's shower invulnerability, so Awake depends on
 * HygeneSystem being present in the scene. Activate refuses to start water for a dead pet.
 */
using UnityEngine;

public class ShowerController : InteractableObject
{
    public ShowerStream showerStream;
    public static int waterLevel = 0;

    private const float MAX_TUBE_Y_POSITION = 5.5f;
    private const float MIN_TUBE_Y_POSITION = -10f;
    private const float MAX_TUBE_X_POSITION = 3f;
    private const float MIN_TUBE_X_POSITION = -3.5f;

    private GameObject _myGO;
    /// <summary>
    /// Static, so every instance shares it; OnReachedTargetPosition reads it to decide whether to
    /// deactivate.
    /// </summary>
    private static bool _showerOn = false;
    private bool _isGeneratingWater;

    protected override void Awake()
    {
        base.Awake();

        _myGO = gameObject;
        waterLevel = 0;

        // Init reaches HygeneSystem.instance, so that system must be findable in the scene at this
        // point.
        Init();
        hidePosition = Camera.main.ViewportToWorldPoint(new Vector3(1, 1.2f, 10));
    }

    public override void Init()
    {
        StopAllCoroutines();
        HygeneSystem.instance.ResetShowerInvulnerability();

        if (showerStream != null)
        {
            showerStream.Toggle(false);
        }
    }

    private void OnMouseUp()
    {
        // The flag is read before it is flipped. On the first click it is false, so Activate turns
        // the water on and the flag becomes true; the next click runs Init, which stops the water.
        ToggleShowerStream(_isGeneratingWater);
        _isGeneratingWater = !_isGeneratingWater;

        // When hygiene is not the current need, the click also sends the shower away.
        if (MyPet.ai.currentNeed != HygeneSystem.instance)
        {
            Toggle(false);
        }
    }

    public override void Reset()
    {
        Toggle(false);
        _isGeneratingWater = false;
        Init();
    }

    public override void Toggle(bool show = true)
    {
        if (show)
        {
            _myGO.SetActive(true);
        }

        _showerOn = show;

        originalPosition =
            Camera.main.ViewportToWorldPoint(new Vector3(0.6f, 0.85f, -Camera.main.transform.position.z));
        hidePosition = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 2f, -Camera.main.transform.position.z));

        var newPosition = show ? originalPosition : hidePosition;

        // iTween calls OnReachedTargetPosition by name on this object when the move finishes.
        iTween.MoveTo(gameObject, iTween.Hash(
            "position", newPosition,
            "time", 0.25f,
            "easeType", "linear",
            "OnComplete", "OnReachedTargetPosition"));
    }

    private void OnReachedTargetPosition()
    {
        if (!_showerOn)
        {
            _myGO.SetActive(false);
        }
    }

    private void ToggleShowerStream(bool isSHown = true)
    {
        if (_isGeneratingWater)
        {
            Init();
        }
        else
        {
            Activate();
        }
    }

    public override void Activate()
    {
        if (debugMode)
            Debug.Log(name + " Shower -- Activate ()");

        // Water never starts for a dead pet.
        if (MyPet.ai.CheckState(PetState.Dead))
        {
            return;
        }

        if (showerStream != null)
        {
            showerStream.Toggle(true);
        }
    }

    private static ShowerController _instance;

    public static ShowerController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ShowerController>();
            }

            return _instance;
        }
    }
}
