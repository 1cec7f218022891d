using UnityEngine;
using System.Collections;

/// <summary>
/// Timer to enable some game object after some timer
/// </summary>
public class EnableTimer : MonoBehaviour {
	[SerializeField] private GameObject		_targetGO;
	[SerializeField] private float			_enableTimer = 5;

	/// <summary>
	/// For program to reset the timer
	/// </summary>
	public void Reset() {
		// Cancels a pending countdown and hides the target. It stays hidden until the next
		// OnEnable.
		StopAllCoroutines ();
		_targetGO.SetActive (false);
	}

	private void OnEnable() {
		if (_targetGO == null) {
			return;
		}

		// Stopping first means re-enabling never leaves two countdowns running.
		StopAllCoroutines ();
		StartCoroutine (EnableTimerCoroutine ());
	}

	private IEnumerator EnableTimerCoroutine() {
		yield return new WaitForSeconds (_enableTimer);
		if (!_targetGO.activeSelf) {
			_targetGO.SetActive(true);
		}
	}
}
