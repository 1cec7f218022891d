/*
 * A tutorial step that shows the shared TutorialPanel with a configured layout, text and hand
 * sprite. Init fetches the panel and hides it. DoLogic positions, fills and shows it, and the step
 * ends either at once or after hidePanelAfter seconds, when the panel is hidden again. Reset
 * returns the panel to its default parent and state and hides it.
 */
using UnityEngine;
using System.Collections;

public class TutorialHighlight : TutorialAssistant {
    [SerializeField]
    public Vector3 panelLocation, handLocation, textLocation, panelRotation, handRotation, textRotation, handScale;
    public string text;
    public float hidePanelAfter;
    public bool isHandEnable = true;
    private TutorialPanel _tp;

    protected override void Init() {
        // GetTutorialPanel returns null until a TutorialPanel has run Awake, so this step needs
        // the panel to exist first; CheckEssentials then rejects a null panel.
        _tp = TutorialPanel.GetTutorialPanel();
        if (_tp == null) { Debug.LogError("TutorialHighlight::Init() >> Can't get TutorialPanel instance."); return; }
        _tp.TogglePanel(false);
    }

    protected override void DoLogic() {
        base.DoLogic();
        _tp.SetTransform(panelLocation, handLocation, textLocation, panelRotation, handRotation, textRotation, handScale);
        _tp.SetTextLabel(text);
        _tp.TogglePanel(true);
        _tp.ToggleHandSprite(isHandEnable);
        // With zero the panel stays visible after the step ends; otherwise it is hidden just
        // before completion.
        if (hidePanelAfter == 0) { OnLogicDone(); }
        else { StartCoroutine(HideIndicatorCoroutine()); }
    }

    protected override bool CheckEssentials() {
        if (_tp == null) {
            Debug.LogError("TutorialHighlight::CheckEssentials() >> Terminate tutorial instance due to incorrect initilazion.");
            return false;
        }
        return true;
    }

    public override void Reset() {
        if (_tp == null) { return; }
        // ResetPanel comes first so the panel is reparented and cleared before it is hidden.
        _tp.ResetPanel();
        _tp.TogglePanel(false);
    }

    private IEnumerator HideIndicatorCoroutine() {
        yield return new WaitForSeconds(hidePanelAfter);
        _tp.TogglePanel(false);
        OnLogicDone();
    }
}
