using UnityEngine;

/// <summary>
/// Attaching this script to a camera and specifying a source camera will adjust this camera's viewport
/// to cover the screen area between the topLeft and bottomRight transforms as seen by the source camera.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera	sourceCamera;
	public Transform	topLeft;
	public Transform	bottomRight;
	public float		fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
            if (topLeft.gameObject.activeInHierarchy)
            {
                Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
                Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
                // Screen y grows upward, so the rect starts at br.y. On a 1000x800 screen, tl
                // (100,600) and br (500,200) give x 0.1, y 0.25, width 0.4, height 0.5.
                Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
                // Scaling by the viewport height keeps world units the same size on screen as at
                // full screen; height 0.5 gives size 0.5.
                float size = fullSize * rect.height;

                if (rect != mCam.rect)
                    mCam.rect = rect;

                if (mCam.orthographicSize != size)
                    mCam.orthographicSize = size;

                mCam.enabled = true;
            }
            else
            {
                mCam.enabled = false;
            }
		}
	}
}
