using UnityEngine;

/// <summary>
/// The spawned object of a running tutorial. It registers itself with TutorialManager and runs
/// until every TutorialAssistant step under it is done, or a step that can't run terminates it.
/// Then every step cleans up (Reset) and stops.
/// </summary>
public class TutorialInstance : MonoBehaviour
{
	private bool _isRunning;
	private int _numStepsDone;

	public bool isRunning
	{
		get { return _isRunning; }
	}

	private void Awake()
	{
		_isRunning = true;
		TutorialManager.RegisterCurrentTutorialInstance(this);
	}

	public void OnStepDone()
	{
		_numStepsDone++;
		if (_numStepsDone >= GetComponentsInChildren<TutorialAssistant>().Length)
		{
			Stop();
		}
	}

	public void Terminate()
	{
		Debug.LogWarning("TutorialInstance:Terminate - " + name);
		Stop();
	}

	private void Stop()
	{
		if (!_isRunning) { return; }

		_isRunning = false;
		foreach (TutorialAssistant assistant in GetComponentsInChildren<TutorialAssistant>())
		{
			assistant.Reset();
			assistant.enabled = false;
		}
	}
}
