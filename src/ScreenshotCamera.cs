/*
 * Renders one frame from an offscreen camera, placed at a fixed offset from a target, into a
 * 256x256 texture and writes it to a PNG file. Before rendering it fills in the current score and
 * the optional hashtag texts. Awake stores the single instance in static fields, and every static
 * method dereferences them. Start hides the object until TakeScreenshot shows it and starts the
 * coroutine.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ScreenshotCamera : MonoBehaviour {

	private static readonly Vector3 TARGET_OFFSET = new Vector3(0f, 2.3f, -9f);

	/// <summary>
	/// The z component is passed as the depth-buffer bit count, so the render texture is 256x256
	/// with a 24-bit depth buffer.
	/// </summary>
	private static readonly Vector3 TEXTURE_SIZE = new Vector3(256f, 256f, 24);

	private static Texture2D _screenShot;

	public static Texture2D screenShot {
		get { return _screenShot; }
		private set { _screenShot = value; }
	}

	private static ScreenshotCamera _instance;
	private static Camera _myCamera;

	public Transform _targetTF;

	public UnityEngine.UI.Text _scoreText;
	public UnityEngine.UI.Text _nameText;
	public UnityEngine.UI.Text _hashTagTitleText;
	public UnityEngine.UI.Text _hasTagDescriptionText;

	private void Awake() {
		_instance = this;
		_myCamera = GetComponent<Camera>();
	}

	private void Start() {
		// With no target assigned, the camera is offset from its own position.
		if (_targetTF == null) {
			_targetTF = transform;
		}

		Toggle(false);
	}

	public static void TakeScreenshot(string filePath, string diagnosisTag = null, string descriptionTag = null) {
		_instance._scoreText.text = ScoreManager.currentScore.ToString();

		// Only null hides a tag text; an empty string still shows the object with blank text.
		if (diagnosisTag != null) {
			_instance._hashTagTitleText.gameObject.SetActive(true);
			_instance._hashTagTitleText.text = diagnosisTag;
		} else {
			_instance._hashTagTitleText.gameObject.SetActive(false);
		}

		if (descriptionTag != null) {
			_instance._hasTagDescriptionText.gameObject.SetActive(true);
			_instance._hasTagDescriptionText.text = descriptionTag;
		} else {
			_instance._hasTagDescriptionText.gameObject.SetActive(false);
		}

		// For example, a target at (1, 0, 0) puts the camera at (1, 2.3, -9).
		_instance.transform.position = _instance._targetTF.position + TARGET_OFFSET;

		// The object must be active before StartCoroutine, because Unity cannot start a coroutine
		// on an inactive GameObject.
		Toggle(true);

		_instance.StartCoroutine(_instance.TakeScreenshotCoroutine(filePath));
	}
	
	public static void Toggle(bool isShown = true) {
		_instance.gameObject.SetActive(isShown);
	}

	private System.Collections.IEnumerator TakeScreenshotCoroutine(string filePath) {
		// The PNG is written synchronously when the coroutine first runs, before the end-of-frame
		// yield.
		SaveRenderTextureAsPNG(filePath);

		yield return new WaitForEndOfFrame( );
	}

	private void SaveRenderTextureAsPNG(string filePath) {
		RenderTexture rt = new RenderTexture((int)TEXTURE_SIZE.x, (int)TEXTURE_SIZE.y, (int)TEXTURE_SIZE.z);
		_myCamera.targetTexture = rt;
		Texture2D tex = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
		_myCamera.Render();
		// ReadPixels copies from RenderTexture.active, so it has to be set after Render and before
		// ReadPixels.
		RenderTexture.active = rt;
		tex.hideFlags = HideFlags.HideAndDontSave;
		tex.ReadPixels(new Rect(0f, 0f, rt.width, rt.height), 0, 0);
		tex.Apply();

		// Clearing the target texture sends the camera back to rendering to the screen, and
		// clearing the active texture lets rt be destroyed.
		_myCamera.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);

		byte[] bytes = tex.EncodeToPNG();
		Destroy(tex);
		// File.Create overwrites any existing file at filePath.
		System.IO.FileStream stream = System.IO.File.Create(filePath);
		stream.Write(bytes, 0, bytes.Length);
		stream.Close();
	}
}
