/*
 * Toggles an info screen through a static instance, pausing time while it is shown and resuming on
 * close. DoToggle flips the shown state. Each toggle refreshes the two info sections and raises
 * toggledEvent with the inverse of the new state.
 */
using UnityEngine;

public class UIInfo : UIBase {
    public static UnityEngine.Events.UnityAction<bool> toggledEvent;
    private static bool _isShown = false;
    private static UIInfo _instance = null;

    public GameObject skinnerInfoGO, movementInfoGO;

    private void Awake() {
        _instance = this;
    }

    /// <summary>
    /// Needs an instance to have run Awake; the last one to wake is the one used.
    /// </summary>
    public static void DoToggle() {
        _instance.ToggleUI(!_isShown);
    }

    protected override void ToggleUI(bool isShown = true) {
        base.ToggleUI(isShown);
        _isShown = isShown;
        // The skinner section is hidden while RewardManager reports the first reward.
        skinnerInfoGO.SetActive(!RewardManager.isFirstReward);
        movementInfoGO.SetActive(MyPet.petMovement.allowMove);
        if (_isShown) { TimeManager.PauseTime(); } else { TimeManager.ResumeTime(); }
        if (toggledEvent != null) { toggledEvent(!_isShown); }
    }

    public void OnToggleClick() {
        DoToggle();
    }
}
