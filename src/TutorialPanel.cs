/*
 * Controls the UI panel that shows a hand indicator, a text label and optional masks during
 * tutorials. Awake caches the panel's transform in a static field, along with its starting parent
 * and its Indicator/Hand, Indicator/Text, MaskBG and MaskTexture children. Through that static
 * field, GetTutorialPanel reaches the panel from other classes. Callers place it with
 * SetTransform, fill the label and toggle its pieces. ResetPanel returns it to the starting parent
 * with the hand shown, masks hidden and text empty.
 */
using UnityEngine;

public class TutorialPanel : MonoBehaviour {
    private const string PATH = "Tutorials/TutorialPanel";
    /// <summary>
    /// Static, so the last TutorialPanel to run Awake is the one GetTutorialPanel returns.
    /// </summary>
    private static Transform myTransform;
    private Transform handTF;
    private Transform textTF;
    private GameObject maskBGGO;
    private GameObject maskTextureGO;

    private UISprite handSprite;
    private UILabel textLabel;

    private static GameObject defaultParentGO;

    private void Awake() {
        Init();
    }

    private void Init() {
        myTransform = transform;
        // The parent the panel starts under is the one ResetPanel puts it back under.
        if (myTransform.parent != null) { defaultParentGO = myTransform.parent.gameObject; }
        // Paths are relative to the panel: Hand and Text sit under an Indicator child.
        handTF = myTransform.Find("Indicator/Hand");
        textTF = myTransform.Find("Indicator/Text");
        Transform maskTF = myTransform.Find("MaskBG");
        // The masks are optional; a missing one leaves its field null, and its Toggle method then
        // does nothing.
        if (maskTF != null) { maskBGGO = maskTF.gameObject; }
        maskTF = myTransform.Find("MaskTexture");
        if (maskTF != null) { maskTextureGO = maskTF.gameObject; }
        handSprite = handTF.GetComponent<UISprite>();
        textLabel = textTF.GetComponent<UILabel>();
    }

    public static TutorialPanel GetTutorialPanel() {
        // Returns null before any panel has woken, and also after its object is destroyed, because
        // Unity's null check on a destroyed Transform is true.
        if (myTransform != null) { return myTransform.GetComponent<TutorialPanel>(); }
        return null;
    }

    public void SetParent(string path) {
        if (myTransform == null) {
            Debug.LogError("TutorialPanel::SetParent() >> myTransform is null.");
        }
        // Keeps the current parent and sets local position (1,1,1), unit scale and no rotation.
        myTransform.localPosition = Vector3.one;
        myTransform.localScale = Vector3.one;
        myTransform.localRotation = Quaternion.identity;
    }

    public void SetParent(Transform parentTrans) {
        if (myTransform == null) {
            Debug.LogError("TutorialPanel::SetParent() >> myTransform is null.");
        }
        if (parentTrans == null) {
            Debug.LogError("TutorialPanel::SetParent() >> parentTrans is null.");
        }
        // Assigning Transform.parent keeps the world pose, so the local values are overwritten
        // right after.
        myTransform.parent = parentTrans;
        myTransform.localPosition = Vector3.one;
        myTransform.localScale = Vector3.one;
        myTransform.localRotation = Quaternion.identity;
    }

    public void SetParentToDefault() {
        if (myTransform == null) {
            Debug.LogError("TutorialPanel::SetParent() >> myTransform is null.");
        }
        if (defaultParentGO == null) {
            Debug.LogError("TutorialPanel::SetParent() >> defaultParentGO is null.");
        }
        // Puts the panel back under the parent captured in Init.
        myTransform.parent = defaultParentGO.transform;
        myTransform.localPosition = Vector3.one;
        myTransform.localScale = Vector3.one;
        myTransform.localRotation = Quaternion.identity;
    }

    public void SetTransform(Vector3 panelLocalPos, Vector3 handLocalPos, Vector3 textLocalPos, Vector3 panelLocalRot, Vector3 handLocalRot, Vector3 textLocalRot, Vector3 handLocalScale) {
        // Each part is set on its own: a missing transform logs an error, and the others are still
        // applied. Only the hand gets a scale.
        if (myTransform != null) {
            myTransform.localPosition = panelLocalPos;
            myTransform.localRotation = Quaternion.Euler(panelLocalRot);
        } else { Debug.LogError("TutorialPanel::SetTransform() >> myTransform is null."); }

        if (handTF != null) {
            handTF.localPosition = handLocalPos;
            handTF.localRotation = Quaternion.Euler(handLocalRot);
            handTF.localScale = handLocalScale;
        } else { Debug.LogError("TutorialPanel::SetTransform() >> handTF is null."); }
        if (textTF != null) {
            textTF.localPosition = textLocalPos;
            textTF.localRotation = Quaternion.Euler(textLocalRot);
        } else { Debug.LogError("TutorialPanel::SetTransform() >> textTF is null."); }
    }

    public void SetTextLabel(string text) {
        if (textLabel != null) {
            textLabel.text = text;
        } else { Debug.LogError("TutorialPanel::SetTransform() >> textLabel is null."); }
    }

    public void SetTextLabel(string text, Color color) {
        if (textLabel != null) {
            textLabel.text = text;
            textLabel.color = color;
        } else { Debug.LogError("TutorialPanel::SetTransform() >> textLabel is null."); }
    }

    public void ToggleHandSprite(bool isEnable) {
        if (handSprite == null) { Debug.LogError("TutorialPanel::SetTransform() >> textLabel is null."); return; }
        // Writes only when the state differs.
        if (handSprite.enabled != isEnable) { handSprite.enabled = isEnable; }
    }

    public void ToggleMaskBGGO(bool isShown) {
        // Returns early when the mask is missing or already in the requested state.
        if (maskBGGO == null || maskBGGO.activeSelf == isShown) { return; }
        maskBGGO.SetActive(isShown);
    }

    public void ToggleMaskTextureGO(bool isShown, Vector3 localPos = default(Vector3), Vector2 offset = default(Vector2)) {
        // Because of the early return, the position and clip offset apply only when the active
        // state changes; showing at position A and then again at position B leaves the mask at A.
        if (maskTextureGO == null || maskTextureGO.activeSelf == isShown) { return; }
        maskTextureGO.SetActive(isShown);
        maskTextureGO.transform.localPosition = localPos;
        UIPanel clipOffsetPanel = maskTextureGO.GetComponent<UIPanel>();
        // MaskTexture must carry a UIPanel component for this assignment.
        clipOffsetPanel.clipOffset = offset;
    }

    /// <summary>
    /// Reparents first, then shows the hand, hides both masks and clears the text; the panel's own
    /// active state is left as it is.
    /// </summary>
    public void ResetPanel() {
        SetParentToDefault();
        ToggleHandSprite(true);
        ToggleMaskBGGO(false);
        ToggleMaskTextureGO(false);
        SetTextLabel(string.Empty);
    }

    public void TogglePanel(bool isActivated) {
        if (myTransform == null) {
            Debug.LogError("TutorialPanel::TogglePanel() >> Tutorial panel hasn't been created.");
            return;
        }
        // Calls SetActive only when the state differs.
        if (myTransform.gameObject.activeSelf != isActivated) {
            myTransform.gameObject.SetActive(isActivated);
        }
    }
}
