/*
 * Points the widget's anchor at the transform of the first Camera found on this object or a
 * parent. In the editor this happens every frame. In play mode it happens once at Awake, and then
 * the component removes itself.
 */
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(UIWidget))]
public class UIWidgetAnchorResetCamera : MonoBehaviour {
    private UIWidget _widget;
    private UIWidget widget {
        get {
            if (_widget == null) _widget = GetComponent<UIWidget>();
            return _widget;
        }
    }

    private void Update() {
        ResetAnchorCamera();
    }

    private void Awake() {
        ResetAnchorCamera();

        if(Application.isPlaying)
            Destroy(this);
    }

    private void ResetAnchorCamera() {
        widget.SetAnchor(GetComponentInParent<Camera>().transform);
    }
}
