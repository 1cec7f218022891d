/*
 * An AnimationTrigger that ignores Player entries while MutationManager reports loading, reacting
 * only between a loading-finished and the next loading-started event.
 */
using UnityEngine;

public class FanTrigger : AnimationTrigger {

	private bool _isEnabled;

	private void OnEnable() {
		// Starts disabled, so the fan stays idle until the first loadingFinishedEvent after
		// enabling.
		DisableTrigger();
		MutationManager.loadingStartedEvent += DisableTrigger;
		MutationManager.loadingFinishedEvent += EnableTrigger;
	}

	private void OnDisable() {
		MutationManager.loadingStartedEvent -= DisableTrigger;
		MutationManager.loadingFinishedEvent -= EnableTrigger;
	}

	private void EnableTrigger() {
		_isEnabled = true;
	}

	private void DisableTrigger() {
		_isEnabled = false;
	}

	protected override void OnTriggerEnter(Collider other) {
		if (_isEnabled) {
			base.OnTriggerEnter(other);
		}
	}
}
