/*
 * In edit mode, anchors the UIWidget to its root's transform on Awake and every Update. At play
 * time Awake removes this component without anchoring, so it only affects editor layout.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
public class UIAnchorResetter : MonoBehaviour {
	
	private UIWidget _uiWidget;
	private UIWidget uiWidget {
		get {
			if (_uiWidget == null) {
				_uiWidget = GetComponent<UIWidget>();
			}
			
			return _uiWidget;
		}
	}
	
	private void Update() {
		SetAnchor();
	}
	
	private void Awake() {
		if (Application.isPlaying) {
			Destroy(this);
		} else {
			SetAnchor();
		}
	}
	
	private void SetAnchor() {
        uiWidget.SetAnchor(uiWidget.root.transform);
    }
}
