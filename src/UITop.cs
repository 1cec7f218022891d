/*
 * Keeps the top HUD in sync with game events. OnEnable subscribes to energy, score, movement,
 * tutorial and info events and pushes the current info-button and reward-indicator state, and
 * OnDisable removes the same handlers. The handlers set the clamped energy fill, the distance,
 * altitude and reward labels, and the distance panel's position. A release of the left mouse
 * button stops the energy bar animation through HideHidableMenu unless energy is low or the bar
 * flag is off.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

public class UITop : UIBase {
    public UISprite energyBarSprite;
    public GameObject barGO;
    public GameObject newIndicatorGO;
    public UILabel distanceLabel;
    public UILabel furthestDistanceLabel;
    public UILabel altitudeLabel;
    public Transform distanceTF;
    public Transform coinsTF;
    public GameObject infoButtonGO;
    public GameObject rewardIndicatorGO;
    public UILabel rewardDistanceLabel;
    public UILabel rewardTypeLabel;
    private GameObject _altitudeGO;
    private static UITop _instance = null;
    private Animation _energyBarAnim;
    /// <summary>
    /// Static, and read in Update to decide whether a click may stop the energy bar animation.
    /// </summary>
    private static bool _isEnergyBarOn;

    private void Awake() {
        _instance = this;

        _energyBarAnim = barGO.GetComponent<Animation>();
    }

    private void OnEnable() {
        EnergyManager.energyBarUpdatedEvent += UpdateEnergyBar;
        ScoreManager.distanceUpdatedEvent += UpdateDistanceLabel;
        ScoreManager.altitudeUpdatedEvent += UpdateAltitudeLabel;
        ScoreManager.rewardDistanceUpdatedEvent += UpdateRewardDistance;
        ScoreManager.distanceIndicatorToggledEvent += ToggleRewardIndicator;
        ScoreManager.onRewardEvent += UpdateRewardLabel;

        PetMovement.moveChangedEvent += ToggleDistanceIndicator;
        TutorialManager.tutorialCompletedEvent += CheckEnableButtons;
        UIInfo.toggledEvent += ToggleInfoButton;

        // Handlers react only to later events, so these calls set the initial state whenever the
        // HUD is enabled.
        CheckEnableButtons(TutorialType.None);

        ToggleInfoButton(TutorialManager.areAllTutorialsCompleted);

        ToggleRewardIndicator(false);
    }

    private void Update() {
        // Runs every frame and overrides whatever ToggleInfoButton set, hiding the button during a
        // critical process.
        infoButtonGO.SetActive(TutorialManager.areAllTutorialsCompleted && !GameManager.isCriticalProcess);

        if (Input.GetKeyUp(KeyCode.Mouse0)) {
            if (EnergyManager.isLowEnergy || !_isEnergyBarOn) {
                return;
            }
            HideHidableMenu();
        }
    }

    private void OnDisable() {
        EnergyManager.energyBarUpdatedEvent -= UpdateEnergyBar;
        ScoreManager.distanceUpdatedEvent -= UpdateDistanceLabel;
        ScoreManager.altitudeUpdatedEvent -= UpdateAltitudeLabel;
        ScoreManager.rewardDistanceUpdatedEvent -= UpdateRewardDistance;
        ScoreManager.distanceIndicatorToggledEvent -= ToggleRewardIndicator;
        ScoreManager.onRewardEvent -= UpdateRewardLabel;

        PetMovement.moveChangedEvent -= ToggleDistanceIndicator;
        TutorialManager.tutorialCompletedEvent -= CheckEnableButtons;
        UIInfo.toggledEvent -= ToggleInfoButton;
    }

    private void UpdateEnergyBar(float percent) {
        // Clamps to [0,1] for the fill amount; for example, 1.3 becomes 1 and -0.2 becomes 0.
        if (percent > 1) {
            percent = 1;
        }
        else if (percent < 0) {
            percent = 0;
        }

        _instance.energyBarSprite.fillAmount = percent;

        if (EnergyManager.isLowEnergy) {
            // Starts LowEnergy only when nothing is playing, so repeated updates don't restart it;
            // the idle clip is played on every update that isn't low.
            if (!_instance._energyBarAnim.isPlaying) {
                _instance._energyBarAnim.Play("LowEnergy");
            }
        }
        else {
            _instance._energyBarAnim.Play("EnergyIdle");
        }
    }

    private void CheckEnableButtons(TutorialType tType) {
    }

    private void ToggleDistanceIndicator(bool isShown = true) {
        // Shown sits at y 0 and hidden moves up to y 144; hiding also hides the reward indicator.
        distanceTF.localPosition = Vector3.up * (isShown ? 0 : 144);

        if (!isShown) {
            ToggleRewardIndicator(false);
        }
    }

    private void UpdateDistanceLabel() {
        if (distanceLabel == null) {
            return;
        }

        // 0.## keeps at most two decimals; for example, 12.5 shows 12.5m and 7 shows 7m.
        distanceLabel.text = string.Format("{0}m", MyPet.distance.ToString("0.##"));
        furthestDistanceLabel.text = string.Format("{0}m", ScoreManager.furthestDistanceTravelled.ToString("0.##"));
    }

    private void UpdateAltitudeLabel() {
        if (altitudeLabel == null) {
            return;
        }

        if (_altitudeGO == null) {
            _altitudeGO = altitudeLabel.gameObject;
        }

        // The altitude label appears from 13 up; for example, 12.9 hides it and 13 shows 13m.
        if (MyPet.altitude >= 13) {
            _altitudeGO.SetActive(true);
            altitudeLabel.text = string.Format("{0}m", MyPet.altitude.ToString("0.##"));
        }
        else {
            _altitudeGO.SetActive(false);
        }
    }

    private void ToggleRewardIndicator(bool isShown = true) {
        rewardIndicatorGO.SetActive(isShown);
    }

    private void UpdateRewardLabel(string reward) {
        rewardTypeLabel.text = reward;
    }

    private void UpdateRewardDistance(float distance = 0) {
        rewardDistanceLabel.text = string.Format("{0}m", distance.ToString("0.##"));
    }

    private void ToggleInfoButton(bool isShown = true) {
        infoButtonGO.SetActive(isShown);
    }

    private void ToggleNewIndicator(bool isShown = true) {
        if (newIndicatorGO == null) {
            return;
        }

        newIndicatorGO.SetActive(isShown);
    }

    public static void HideHidableMenu() {
        // Sample evaluates the playing clips at their current time before Stop, so the bar keeps
        // that pose; every coroutine on the instance is then stopped.
        _instance._energyBarAnim.Sample();
        _instance._energyBarAnim.Stop();

        _instance.StopAllCoroutines();
    }

    public void OnCoinsClick() {
        ShopManager.CenterOnCoinShop();
    }

    public void OnFurthestDistanceClick() {
        // Opens the all-time distance leaderboard.
        PlayGameGameManager.ShowLeaderboard(LeaderboardName.Distance, TimeScope.AllTime);
    }

    public void OnInfoClick() {
        UIInfo.DoToggle();
    }

    public void OnEnergyBarClick() {
        // The bar area and the hidden top button open the energy shop and the energy bar
        // respectively.
        EnergyManager.ToggleUIEnergyShop(true);
    }

    public void OnTopHiddenButtonClick() {
        EnergyManager.ToggleUIEnergyBar(true);
    }

    public void OnCameraClick() {
        ShareManager.TakeScreenshot(false, false, true, DiagnosisType.None);
    }

    public void OnSkipTutorialClick() {
        TutorialManager.FinishAllTutorial();
    }
}
