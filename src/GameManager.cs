/*
 * Runs the main game scene. Start switches to the Game state and starts the music. If energy
 * remains it also births the pet. It then resets the machines, initialises the pet, clears the
 * fresh-install flag in the server save and, once every tutorial is done, tries to sign in. The
 * static properties answer state questions that other code asks. Awake stores the instance so that
 * the static SetStateToDying can start a coroutine on it; that coroutine moves the state from
 * Dying to Dead after optional screenshots and a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	private const string GAMESAVE_FRESH_INSTALL = "freshInstall";
	private const float REVIVE_DELAY_POPUP = 2.5f;

	/// <summary>
	/// True whenever the state is neither Game nor GameEnd, or while any listed system is busy:
	/// offline clutter generation, no energy, a pending pet need, the syringe in use, or the
	/// syringe UI shown.
	/// </summary>
	public static bool isCriticalProcess
	{
		get
		{
			bool isOutsideGame =  !StateManager.Compare(State.Game) && !StateManager.Compare(State.GameEnd);
			bool disableProcess = ClutterManager.generatingOfflinePoop || EnergyManager.isNoEnergy || MyPet.ai.currentNeed != null || SyringeController.isInUse || UISyringes.isInstanceShown;
			return isOutsideGame || disableProcess;
		}
	}

	public static bool freshInstall
	{
		// The read defaults to true, so this stays true until Start writes false for this key.
		get { return GameSaveManager.GetBool(GAMESAVE_FRESH_INSTALL, defaultValue:true, isServerGameSave:true); }
	}

	public static bool gameEnd
	{
		get
		{
			return StateManager.Compare(State.Revive) || StateManager.Compare(State.Score);
		}
	}

	private static GameManager _instance;

	private void Awake()
	{
		_instance = this;
	}

	private void Start()
	{
		StateManager.Set(State.Game);
		BackgroundMusicController.PlayBackgroundMusic(false);
		
		if(!EnergyManager.isNoEnergy)
		{
			MyPet.ai.Born();
			GameplayUIManager.UpdateStatus("Hi I'm Brian");
		}

		MachineManager.Reset();
		MyPet.ai.InitPet();

		//Fresh Install Check...
		if(freshInstall)
		{
			Debug.Log("GameManager:Start - Fresh Install!");
			// NoSync writes false without syncing it now; from then on freshInstall returns false.
			GameSaveManager.SetBool(key:GAMESAVE_FRESH_INSTALL, 
			                        value:false, 
			                        isServerGameSave:true, 
			                        syncBehaviour:SyncBehaviour.NoSync);
		}

		if(TutorialManager.areAllTutorialsCompleted)
		{
			PlayGameGameManager.TryAuthentication(false);
		}

		GameAnalyticsManager.Init();
	}

	private void Update()
	{
		// Each release of Escape closes whichever UI UIBase currently shows.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			UIBase.HideCurrent();
		}
	}

	public static void SetStateToDying(bool skipScreenshot)
	{
		StateManager.Set(State.Dying);
		// Uses the instance stored in Awake, so it needs a GameManager that has already woken.
		_instance.StartCoroutine(_instance.ChangeStateToDeadCoroutine(skipScreenshot));
	}

	/// <summary>
	/// With screenshots there are five shots 0.15 s apart (0.75 s), then 2.5 s, so the state
	/// becomes Dead about 3.25 s after this starts; with skipScreenshot it takes 2.5 s.
	/// </summary>
	private IEnumerator ChangeStateToDeadCoroutine(bool skipScreenshot)
	{
		if(skipScreenshot == false)
		{
			for(int i = 0; i < 5; i ++)
			{
				ShareManager.TakeScreenshot(false, true, false, MyPet.ai.causeOfDeath);
				yield return new WaitForSeconds(0.15f);
			}
		}

		yield return new WaitForSeconds(REVIVE_DELAY_POPUP);
		StateManager.Set(State.Dead);
	}
}
