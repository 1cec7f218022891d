/*
 * Moves the blood-explosion object to this object's position and activates it on Explode, and
 * deactivates it on enable or reset; a position below y -1 is raised to y 0.
 */
using UnityEngine;

public class BloodController : MonoBehaviour {

	public Transform bloodExplosionTF;

	void OnEnable() {
		ResetBloodExplosion();
	}

	public void Explode() {
		if (bloodExplosionTF == null) {
			Debug.LogError("No Blood Effects found");
			return;
		}


		Vector3 pos = transform.position;
		if (pos.y < -1f) {
			pos.y = 0f;
		}

		bloodExplosionTF.position = pos;
		bloodExplosionTF.gameObject.SetActive(true);
	}

	public void ResetBloodExplosion() {
		if (bloodExplosionTF == null) {
			Debug.LogError("No Blood Effects found");
			return;
		}
		bloodExplosionTF.gameObject.SetActive(false);
	}

}
