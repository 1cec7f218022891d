using UnityEngine;

/// <summary>
/// One step of a tutorial, a component under the tutorial's object (its TutorialInstance). On Start
/// the step sets itself up (Init) and checks what it needs (CheckEssentials); a step that lacks it
/// ends its tutorial instance. Then Update starts the logic (DoLogic), runs it each frame
/// (OnLogicUpdate) until the step sets hasLogicUpdateDone, and finishes it (OnLogicDone).
/// Steps that end by themselves (a timer, a coroutine) call OnLogicDone directly.
/// </summary>
public class TutorialAssistant : MonoBehaviour
{
	/// <summary>
	/// What TutorialManager can send to the running steps: start a step that waits, end a running
	/// one, or skip one.
	/// </summary>
	public enum Trigger
	{
		Start,
		End,
		Skip
	}

	protected bool isEssentialsOk;
	protected bool isLogicStart;
	protected bool hasLogicUpdateDone;
	protected bool hasLogicDone;

	private TutorialInstance _tutorialInstance;

	private void Start()
	{
		_tutorialInstance = GetComponentInParent<TutorialInstance>();

		Init();
		isEssentialsOk = CheckEssentials();
		if (!isEssentialsOk && _tutorialInstance != null)
		{
			_tutorialInstance.Terminate();
		}
	}

	protected virtual void Update()
	{
		if (!isEssentialsOk) { return; }

		if (!isLogicStart) { DoLogic(); }
		if (hasLogicDone) { return; }
		OnLogicUpdate();
		if (hasLogicUpdateDone) { OnLogicDone(); }
	}

	protected virtual void Init()
	{
	}

	protected virtual bool CheckEssentials()
	{
		return true;
	}

	protected virtual void DoLogic()
	{
		isLogicStart = true;
	}

	protected virtual void OnLogicUpdate()
	{
	}

	protected void OnLogicDone()
	{
		if (hasLogicDone) { return; }

		hasLogicDone = true;
		if (_tutorialInstance != null)
		{
			_tutorialInstance.OnStepDone();
		}
	}

	public virtual void Reset()
	{
	}

	public void ReceiveStartTrigger(Trigger trigger)
	{
		if (trigger == Trigger.Start && isEssentialsOk && !isLogicStart)
		{
			DoLogic();
		}
	}

	public void ReceiveEndTrigger(Trigger trigger)
	{
		if (trigger == Trigger.End && isLogicStart)
		{
			OnLogicDone();
		}
	}

	public void ReceiveSkipTrigger(Trigger trigger)
	{
		if (trigger == Trigger.Skip)
		{
			OnLogicDone();
		}
	}
}
