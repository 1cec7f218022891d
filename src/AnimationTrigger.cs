/*
 * Plays the assigned or same-object Animation when a Player-tagged collider enters the trigger;
 * without an Animation the component removes itself.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour {

	public Animation anim;

	protected virtual void Start() {
		if (anim == null) {
			anim = GetComponent<Animation>();
		}

		if (anim == null) {
			Debug.LogError("Animation not found for AnimationTrigger");
			Destroy(this);
		}
	}

	protected virtual void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player")) {
			anim.Play();
		}
	}
}
