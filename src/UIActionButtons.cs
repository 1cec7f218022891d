/*
 * Shows the poop-boost and move buttons and keeps the poop fill bar and label in step with
 * ClutterManager. It subscribes to three static events while enabled and unsubscribes on disable.
 * Visibility is recalculated every frame. Both buttons stay hidden until all tutorials are
 * completed and while GameManager reports a critical process, and the move button also needs at
 * least one leg or wing animation. Clicks are forwarded to ClutterManager.DoPoopBoost and the
 * pet's movement toggle.
 */
using UnityEngine;

public class UIActionButtons : MonoBehaviour {
    public GameObject poopButtonGO, moveButtonGO;
    public UILabel poopLabel;
    public UISprite poopFillSprite;

    private void OnEnable() {
        ClutterManager.poopBarUpdatedEvent += UpdatePoopBar;
        MutationAnimController.mutationCountUpdatedEvent += ToggleMoveButton;
        TutorialManager.tutorialCompletedEvent += HungerTutorialCompleted;
        Toggle(TutorialManager.IsTutorialComplete(TutorialType.Hunger));
    }

    private void Update() {
        // Each frame this recomputes visibility and replaces whatever OnEnable or the event
        // handlers set.
        Toggle(!GameManager.isCriticalProcess);
    }

    private void OnDisable() {
        ClutterManager.poopBarUpdatedEvent -= UpdatePoopBar;
        MutationAnimController.mutationCountUpdatedEvent -= ToggleMoveButton;
        TutorialManager.tutorialCompletedEvent -= HungerTutorialCompleted;
    }

    private void HungerTutorialCompleted(TutorialType tutorialType) {
        if (tutorialType != TutorialType.Hunger) { return; }
        Toggle(true);
    }

    private void UpdatePoopBar(int current, int maxAmount) {
        // Example: 3 of 10 gives 0.3, and 12 of 10 is clamped to 1.
        float fillAmount = (float)current / (float)maxAmount;
        fillAmount = Mathf.Clamp(fillAmount, 0f, 1f);
        poopFillSprite.fillAmount = fillAmount;

        // The label is optional; the fill sprite is not checked.
        if (poopLabel == null) { return; }
        poopLabel.text = string.Format("{0}/{1}", current, maxAmount);
    }

    private void Toggle(bool isShown = true) {
        // Until areAllTutorialsCompleted is true, any request to show is turned into false.
        isShown = TutorialManager.areAllTutorialsCompleted ? isShown : false;
        poopButtonGO.SetActive(isShown);
        ToggleMoveButton(isShown);
    }

    /// <summary>
    /// Handler for mutationCountUpdatedEvent; it still hides the button when there is no leg or
    /// wing animation.
    /// </summary>
    private void ToggleMoveButton() {
        ToggleMoveButton(true);
    }

    private void ToggleMoveButton(bool isShown) {
        isShown = isShown && (MutationAnimController.legAnimationCount > 0 || MutationAnimController.wingAnimationCount > 0);
        moveButtonGO.SetActive(isShown);
    }

    public void OnPoopBoostClick() {
        ClutterManager.DoPoopBoost();
    }

    public void OnMoveClick() {
        MyPet.petMovement.ToggleMove();
    }
}
