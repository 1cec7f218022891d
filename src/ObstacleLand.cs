/*
 * Keeps an obstacle's optional bridge hidden while the obstacle is enabled, and shows it when
 * StateManager reports the Revive state. With no bridge assigned, no event is subscribed.
 */
using UnityEngine;

public class ObstacleLand : MonoBehaviour
{
	[SerializeField]
	private GameObject _bridgeGO;

	public float firstAppearDist = 100;
	public float width = 100;

	void OnEnable()
	{
		if (_bridgeGO == null) {
			return;
		}
		ToggleBridge (false);
		StateManager.stateChangedEvent += OnStateChanged;
	}

	void OnDisable()
	{
		if (_bridgeGO == null) {
			return;
		}
		StateManager.stateChangedEvent -= OnStateChanged;
	}

	void OnStateChanged(State state)
	{
		if (state == State.Revive) {
			EnableBridge ();
		}
	}

	void EnableBridge()
	{
		ToggleBridge (true);
	}

	void ToggleBridge(bool show = true)
	{
		if (_bridgeGO == null) {
			return;
		}
		_bridgeGO.SetActive (show);
	}
}
