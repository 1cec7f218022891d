/*
 * At start, multiplies this object's scale by the factor when the screen ratio is between 0.749
 * and 1.334, then removes itself.
 */
using UnityEngine;

public class UIIPadScaler : MonoBehaviour {

	[SerializeField] private float scale = 0.9f;

	private void Start() {
		if (ScreenUtils.ratio <= 1.334f && ScreenUtils.ratio >= 0.749f) {
			transform.localScale = scale * transform.localScale;
		}

		Destroy(this);
	}
}
