/*
 * Spawns one stain prefab at this object's position, rotated like the first object it hits other
 * than one named Side; re-enabling allows one more stain.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class BloodStainGenerator : MonoBehaviour {
	public GameObject bloodstainPrefab;

	bool _isStained = false;

	void OnCollisionEnter (Collision other) {
		if (!_isStained) {
			if (other.gameObject.name == "Side") {
				return;
			}

			GameObject clone = Instantiate(bloodstainPrefab);
			clone.transform.position = transform.position;
			clone.transform.localRotation = other.transform.localRotation;
			_isStained = true;
		}
	}

	void OnEnable() {
		_isStained = false;
	}

}
