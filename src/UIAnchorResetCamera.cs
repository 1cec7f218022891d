/*
 * In the editor, sets the UIAnchor's uiCamera every frame to the nearest Camera on this object or
 * its parents. In play mode it sets the camera once in Awake and then removes itself.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIAnchor))]
public class UIAnchorResetCamera : MonoBehaviour {
	private UIAnchor _uiAnchor;
	private UIAnchor uiAnchor {
		get {
			if (_uiAnchor == null) {
				_uiAnchor = GetComponent<UIAnchor>();
			}
			return _uiAnchor;
		}
	}
	
	private void Update() {
		ResetCamera();
	}
	
	private void Awake() {
		ResetCamera();

		if (Application.isPlaying) {
			Destroy(this);
		}
	}

	private void ResetCamera() {
		uiAnchor.uiCamera = GetComponentInParent<Camera>();
	}
}
