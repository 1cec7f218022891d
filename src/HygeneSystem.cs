/*
 * Handles the hygiene need. Init shows the shower, marks the pet Dirty and starts a need timer; if
 * that timer runs out, the pet dies as Filthy. While the pet is Dirty, each shower hit passed to
 * HygeneCheck restarts the timer and adds satisfaction points until the pet turns Clean. Showering
 * a pet that is not dirty first opens one invulnerability window; a hit after that window ends
 * kills the pet as SoakedToDeath. Reset and ResetShowerInvulnerability restore the window, and
 * CompletionCheck gives the completion score.
 */
using UnityEngine;
using System.Collections;

public class HygeneSystem : NeedSystem
{
	private const int POINTS_PARTIAL = 1;
	private const int POINTS_COMPLETION = 10;
	private IEnumerator showerInvulnerableCoroutine;

	/// <summary>
	/// Level 0–1 gives 4 s and level 2 or higher gives 6 s.
	/// </summary>
	private float _showerInvulnerableTime
	{
		get
		{
			//4, 4, 6, 6
			if(PetData.hygeneLevel >= 2) return 6f;
			return 4f;
		}
	}

	/// <summary>
	/// Level 0 gives 7 s, level 1–2 gives 8.35 s, and level 3 or higher gives 8.5 s.
	/// </summary>
	private float _hygeneTimer
	{
		get
		{
			if(PetData.hygeneLevel >= 3)  return 8.5f;
			if(PetData.hygeneLevel >= 1) return 8.35f;
			return 7f;
		}
	}
	
	public override void Reset()
	{
		base.Reset();
		_showerInvulnerable = true;
		_showerRoutineRunning = false;
		StopShowerInvulnerableTimer();
		stateType = PetState.Dirty;
	}
	
	public override void Init()
	{
		base.Init();

		if(debugMode) Debug.Log("HygeneSystem:Init - requiredSatisfactionPoints=" + requiredSatisfactionPoints);

		ShowerController.instance.Toggle(true);
		MyPet.ai.SetCurrentState(PetState.Dirty, false);
		StartNeedTimer(_hygeneTimer);
	}
	
	protected override void NeedTimerIsUp()
	{
		MyPet.ai.DoDie(DiagnosisType.Filthy, false);
	}

	public void HygeneCheck(int satisfactionPoint)
	{
		//If agent is paused, return
		if (MyPet.ai.isPetPaused) return;
		
		//If agent is Dirty, complier can use the shower
		bool isStateDirty = MyPet.ai.CheckState(PetState.Dirty);
		
		// The first hit on a pet that is not dirty starts the window. Hits during the window do
		// nothing. Once the coroutine clears _showerInvulnerable, the next hit kills the pet. The
		// running flag stays set, so only one window opens per reset.
		if(!isStateDirty)
		{
			if(_showerInvulnerable && !_showerRoutineRunning)
			{
				StartShowerInvulnerableTimer();
			}
			else if(!_showerInvulnerable)
			{
				MyPet.ai.DoDie(DiagnosisType.SoakedToDeath, false);
			}
			return;
		}

		// Each dirty hit restarts the timer, so the pet dies as Filthy only when no hit lands for
		// a full timer period.
		StartNeedTimer(_hygeneTimer);
		
		currentSatisfactionPoints += satisfactionPoint;
		// Equality is the test: with 3 required and 1 point per hit, hits one and two poke the pet
		// and score 1 each, and hit three turns it Clean.
		if(currentSatisfactionPoints == requiredSatisfactionPoints)
		{
			MyPet.ai.SetCurrentState(PetState.Clean, false);
			GameplayUIManager.HideBubble();
		}
		else
		{
			MyPet.ai.DoPoke();
			ScoreManager.AddScore(POINTS_PARTIAL, true);
		}
	}

	public void CompletionCheck()
	{
		//Check if agent ended the complier task
		if(MyPet.ai.currentNeed == this && 
		   currentSatisfactionPoints >= requiredSatisfactionPoints && 
		   !MyPet.ai.CheckState(PetState.Dead))
		{
			TutorialManager.EndTutorialByType(TutorialType.Hygene);
			MyPet.ai.DoSatisfied();
			ScoreManager.AddScore(POINTS_COMPLETION, true);
		}		
	}

	public void ResetShowerInvulnerability()
	{
		_showerInvulnerable = true;
		_showerRoutineRunning = false;
		StopShowerInvulnerableTimer();
	}

	public static HygeneSystem instance
	{
		get 
		{
			if(_instance==null)
			{
				_instance = FindObjectOfType<HygeneSystem>();
			}
			return _instance;
		}
	}
	private static HygeneSystem _instance;

	private bool _showerInvulnerable = true;
	private bool _showerRoutineRunning;
	private IEnumerator _showerInvulnerableCoroutine;

	private IEnumerator ShowerInvulnerableCoroutine()
	{
		// The flag is set here and is cleared only by Reset or ResetShowerInvulnerability.
		_showerRoutineRunning = true;
		yield return new WaitForSeconds(_showerInvulnerableTime);
		_showerInvulnerable = false;
	}

	private void StartShowerInvulnerableTimer()
	{
		_showerInvulnerableCoroutine = ShowerInvulnerableCoroutine();
		StartCoroutine(_showerInvulnerableCoroutine);
	}

	private void StopShowerInvulnerableTimer()
	{
		if(_showerInvulnerableCoroutine != null)
		{
			StopCoroutine(_showerInvulnerableCoroutine);
		}
	}
}
