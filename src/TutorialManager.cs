using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
public class TutorialManager : MonoBehaviour {
	private const string GS_TUTORIALS_COMPLETED = "finishedTutorials";
	private const string TUTORIAL_KEY_PREFIX = "Tutorial_";
	private const int ITEM_PRIZE = 20;

	private static TutorialManager _instance;

	/// <summary>
	/// List order is the order tutorials run in, and the reward coroutine depends on Sickness
	/// coming before Reward and End.
	/// </summary>
	private static Tutorial[] _tutorials = new Tutorial[]{
		new Tutorial(TutorialType.Boredom, string.Empty, null),
		new Tutorial(TutorialType.Hygene, string.Empty, null),
		new Tutorial(TutorialType.Sleep, string.Empty, null),
		new Tutorial(TutorialType.Hunger, string.Empty, null),
		new Tutorial(TutorialType.Sickness, string.Empty, null),
		new Tutorial(TutorialType.Reward, string.Empty, null),
		new Tutorial(TutorialType.End, string.Empty, null)
	};
	private static Tutorial _currentTutorial;

	public static event UnityAction<TutorialType> tutorialCompletedEvent;

	void Awake () {
		// Only the first instance survives; later copies destroy themselves before subscribing.
		if (_instance != null) {
			Destroy (gameObject);
			return;
		}
		_instance = this;

		GameSaveManager.serverGameSaveDownloadedEvent += CheckTutorialTriggers;
	}

	// Use this for initialization
	void Start () {
		CheckTutorialTriggers();
	}

	// kill the certain callback; a copy destroyed in Awake never subscribed.
	void OnDestroy()
	{
		if (_instance == this)
		{
			GameSaveManager.serverGameSaveDownloadedEvent -= CheckTutorialTriggers;
		}
	}

	// check tutorial goals and triggers. 
	public static void CheckTutorialTriggers()
	{
		// Once every tutorial is done the manager removes itself, so static calls that need the
		// instance do nothing afterwards.
		if (areAllTutorialsCompleted)
		{
			if (_instance != null)
			{
				Destroy(_instance.gameObject);
			}
			return;
		}

		// Picks the first incomplete tutorial in list order whose conditions hold; if none hold,
		// the current tutorial is left as it was.
		foreach (Tutorial t in _tutorials)
		{
			if (t.isCompleted) 
			{
				continue;
			}

			// if t is not completed, validate it
			if (t.isValidated)
			{
				_currentTutorial = t;
				break;
			}
		}
	}

	// register the game object of current instantiated tuturial step, so that it is findable afterwards.
	public static void RegisterCurrentTutorialInstance(TutorialInstance current)
	{
		if (_currentTutorial == null)
		{
			Debug.LogError("TutorialManager:RegisterCurrentTutorialInstance - currentTutorial is null.");
			return;
		}
		_currentTutorial.RegisterCurrentInstance(current);
	}

	public static TutorialType GetCurrentTutorialType()
	{
		if (_currentTutorial == null)
		{
			return TutorialType.None;
		}
		return _currentTutorial.tutorialType;
	}

	// retrieve the boolean value indicating whether specific type tutorial was finished.
	public static bool IsTutorialComplete(TutorialType tutorialType)
	{
		foreach (Tutorial t in _tutorials)
		{
			if (t.tutorialType == tutorialType)
			{
				return t.isCompleted;
			}
		}
		return false;
	}
		
	// similar to IsTutorialComplete but looks up the saved tutorial id.
	public static bool IsTutorialCompleted(int id)
	{
		// Reads the saved id list directly, so it can differ from the in-memory state used by
		// IsTutorialComplete.
		return GameSaveManager.GetIntList(GS_TUTORIALS_COMPLETED, 0, 0, true).Contains(id);
	}

	public static bool IsTutorialRunning(int id)
	{
		return _currentTutorial != null && _currentTutorial.id == id && _currentTutorial.isRunning;
	}

	// kill the certain type tuturial program.
	public static void EndTutorialByType(TutorialType tType)
	{
		foreach (Tutorial t in _tutorials)
		{
			if (t.tutorialType != tType)
				continue;

			CompletedATutorial (t);

			break;
		}
	}

	// similar with EndTutorialByType, but it does not need argument. specific to current tutorial instance only
	public static void EndCurrentTutorial()
	{
		if (_instance == null)
		{
			return;
		}
		if (_currentTutorial == null)
		{
			Debug.LogError("TutorialManager:EndCurrentTutorial() - Current tutorial is null.");
		}
		// A null current tutorial is logged, and the call then does nothing.
		CompletedATutorial(_currentTutorial);
	}

	// under the hood of CompletedATutorial, set the tutorial status, fire events, recusively call CheckTurorialTriggers and extra coroutine.
	private static void CompletedATutorial(Tutorial tutorial)
	{
		if (tutorial == null || _instance == null)
		{
			return;
		}

		// Saved before the event fires so listeners see the tutorial as completed.
		SetTutorialIDToCompleted(tutorial.id);
		if (tutorialCompletedEvent != null)
		{
			tutorialCompletedEvent(tutorial.tutorialType);
		}

		tutorial.Reset();
		tutorial = null;
		_currentTutorial = null;

		if (!areAllTutorialsCompleted)
		{
			CheckTutorialTriggers();
			// Starts the reward sequence only in the window after Sickness and before Reward; any
			// completion in that window starts another coroutine.
			if (IsTutorialComplete(TutorialType.Sickness) && !IsTutorialComplete(TutorialType.Reward))
			{
				_instance.StartCoroutine(_instance.CompleteTutorialCoroutine());
			}
		}
	}

	// after we are done with the sickness tutorial, the coroutine to enable reward
	// tutorial is triggered, to award player with the bonus game cash too.
	private IEnumerator CompleteTutorialCoroutine()
	{
		yield return new WaitForSeconds(2f);
		GameplayUIManager.UpdateStatus("Tutorial Complete");

		yield return new WaitForSeconds(2f);
		GameplayUIManager.UpdateStatus(string.Format("Free {0}[Poop]", ITEM_PRIZE));

		yield return new WaitForSeconds(1f);
		EndTutorialByType(TutorialType.Reward);

		yield return new WaitForSeconds(0.25f);
		// Gives ITEM_PRIZE coins one at a time at 0.05 s each, so 20 coins take about one second.
		for (int i=0; i < ITEM_PRIZE; ++i)
		{
			yield return new WaitForSeconds(0.05f);
			MoneyManager.DoCoinPopUp(MyPet.ai.myPosition);
		}
		GameAnalyticsManager.BonusCoinsEvent("tutorial", ITEM_PRIZE);

		yield return new WaitForSeconds(1f);
		// Waits until the pet is not paused and no mutation or evolution is pending, so the End
		// step does not overlap those sequences.
		while (MyPet.ai.isPetPaused || MutationManager.imminentMutation || LevelManager.imminentEvolution)
		{
			yield return new WaitForSeconds(.15f);
		}
		EndTutorialByType(TutorialType.End);

		yield return null;
		UIInfo.DoToggle();

		CheckTutorialTriggers();
		PlayGameGameManager.TryAuthentication(false);
	}


	// set tutorial id to complete status, start to record the game analytics.
	private static void SetTutorialIDToCompleted(int id, bool sendGameAnalyticsEent = true)
	{
		GameSaveManager.AddIntList(GS_TUTORIALS_COMPLETED, id, true, SyncBehaviour.AutoSync);
		GameAnalyticsManager.CompleteTutorialEvent(id);
	}

	public static bool areAllTutorialsCompleted
	{
		get
		{
			foreach (var t in _tutorials)
			{
				if (!t.isCompleted)
				{
					return false;
				}
			}
			return true;
		}
	}

	// send triggers to current tutorial，in case we need to skip the given tutorial instance.
	public static void SendTriggersToCurrentTutorial(TutorialAssistant.Trigger trigger)
	{
		if (_instance != null && _currentTutorial != null && _currentTutorial.isRunning)
		{
			TutorialAssistant[] assistants = _currentTutorial.tutorialGO.GetComponentsInChildren<TutorialAssistant>();
			if (assistants != null && assistants.Length > 0)
			{
				for (int i = 0; i < assistants.Length; ++i)
				{
					assistants[i].ReceiveStartTrigger(trigger);
					assistants[i].ReceiveEndTrigger(trigger);
					assistants[i].ReceiveSkipTrigger(trigger);
				}
			}
		}
	}

	// straightaway to the end of tutorial.
	public static void FinishAllTutorial()
	{
		// Completes every tutorial, including ones already done, so each one fires its event and
		// saves its id again.
		foreach (var t in _tutorials)
		{
			TutorialManager.CompletedATutorial (t);
		}
		RewardManager.UnlockFirstReward();
		SkinnerManager.UnlockSkinner();
		SceneManager.LoadScene(0);
	}
}
