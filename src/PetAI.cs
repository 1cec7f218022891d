/*
 * Drives the pet's life: birth and revival, a pause counter tied to game state, a timer that waits
 * before choosing a random need, death with a cause saved in PlayerPrefs, and mapping of states to
 * animations and status text. The need loop runs from InitNewNeed to SetRandomNeedCoroutine, which
 * counts seconds only while nothing blocks it. Next, SetRandomNeed takes a system from
 * MechanicManager, and InitNeedCoroutine starts it once the pet has settled. DoSatisfied or
 * DoNormalState clears the need and starts a new timer. InitPet reads the saved death back on the
 * next start, and ClearPrefData removes it.
 */
using UnityEngine;
using System.Collections;

using Prime31;

public class PetAI : InteractableObject
{
	/// <summary>
	/// PlayerPrefs key whose presence marks the pet as dead; its value is the DiagnosisType name
	/// written by DoDie.
	/// </summary>
	private const string PREF_PET_DEAD = "PetDead";
	/// <summary>
	/// Count of open pause requests, shared by every PetAI; the pet resumes only when it returns to
	/// zero.
	/// </summary>
	public static int pauseIndex = 0;

	#region Variables

	// Main //
	public bool		godMode = false;
	/// <summary>
	/// Sum of foodSize over all food eaten in DoEat; Reset does not clear it.
	/// </summary>
	public int 		weight = 0;
	public int 		numberOfTimesPetIsSatisfied = 0;

	// AI Parameters //
	private float   _deltaTargetNeedTime;
	/// <summary>
	/// Seconds counted toward the target; a second is counted only when no blocking condition held
	/// after it.
	/// </summary>
	private float   _elapsedDeltaTime;
	/// <summary>
	/// Extra wait added while the pet is moving; recomputed every counted second.
	/// </summary>
	private float	_extraDecideNeedTime;
	/// <summary>
	/// Set as soon as a timer coroutine starts and cleared when a need is picked or the pet is
	/// satisfied or reset; InitNewNeed and InitPet refuse to start a second timer while it is set.
	/// </summary>
	private bool 	_isSelectingANeed = false;

	/// <summary>
	/// Handle to the running timer so DoNormalState can stop it.
	/// </summary>
	private IEnumerator needCoroutine;
	
	// States //
	public NeedSystem currentNeed {get; private set;}
	private Rigidbody _myRB;

	public DiagnosisType causeOfDeath { get; private set; }
	public PetState currentState { get; private set; }
	public bool isPetPaused {get; private set;}

	/// <summary>
	/// When false, a drowning death skips the death animation entirely.
	/// </summary>
	private bool _enableSoakedAnim = true;
	public PetAnimationController petAnimController;

	#endregion

	#region Properties
	/// <summary>
	/// Argument is true when the pet resumes and false when it pauses.
	/// </summary>
	public static event UnityEngine.Events.UnityAction<bool> pauseToggledEvent;
	// Properties
	public Vector3 myPosition 
	{
		// myTF is the parent set in Awake, so this is the parent's world position.
		get { return myTF.position; }
	}

	#endregion

	protected override void Awake () 
	{
		// The AI sits on a child object; physics, position and scale all act on the parent
		// transform and its Rigidbody.
		myTF = transform.parent;
		_myRB = myTF.GetComponent<Rigidbody>();
		originalPosition = myTF.position;
		// Any inspector value is overridden each time the object wakes.
		godMode = false;
	}

	void OnEnable ()
	{
		// Entering State.Game releases one pause request; removed again in OnDisable.
		StateManager.stateChangedEvent += CheckTogglePausePet;
	}

	void OnDisable ()
	{
		StateManager.stateChangedEvent -= CheckTogglePausePet;
	}
	#region Methods

	public void Born (){
		// Reset runs first so the pet is Normal with a non-kinematic body before it is placed at
		// the last world X, 14 units up.
		Reset();
		ResetPosition();
		// The flag of the furthest distance stands ahead of a pet born behind it.
		LastProgressMarker.DoToggle();
		// false marks this as initial setup rather than a level-up.
		SetLevel (LevelManager.petLevel, false);
	}
	
	public void DoRevive ()
	{
		// Only a dead pet can be revived; any other state makes this a no-op.
		if (!CheckState(PetState.Dead))
			return;

		StateManager.Set(State.Game);
		BackgroundMusicController.PlayBackgroundMusic(false);
		// Drops the pet from height 14 at its current X, upright and at rest.
		myTF.position = new Vector3(myTF.position.x, 14f, 0f);
		myTF.localEulerAngles = Vector3.zero;
		_myRB.velocity = Vector3.zero;
		petAnimController.DoRevive ();

		// Reset moves the state off Dead first, since InitPet returns early for a dead pet.
		Reset ();
		InitPet ();
		MechanicManager.Reset ();
	}

	public override void Reset ()
	{
		// Drops every pending pause request at once, not just one.
		pauseIndex = 0;
		_isSelectingANeed = false;
		currentNeed = null;
		petAnimController.SetAnimState (PetAnimState.beingCalmed);
		SetCurrentState(PetState.Normal);
		// false makes the body non-kinematic so physics moves the pet again; skipped while offline
		// poop is generated.
		if (!ClutterManager.generatingOfflinePoop)
			ToggleRigidbody (false);
		GameplayUIManager.HideBubble();
	}

	void ResetPosition ()
	{
		myTF.position = new Vector3(WorldManager.lastXPos, 14f, 0f);
	}
	#region Time
	public void TogglePausePet (bool pause = true)
	{
		// Two pause calls give 2; one resume gives 1 and the pet stays paused; a second resume
		// gives 0 and it resumes. Surplus resumes are clamped to 0.
		pauseIndex += pause ? 1 : -1;
		if (pauseIndex < 0)
			pauseIndex = 0;	

		if (debugMode)
			Debug.LogFormat("PetAI:TogglePausePet({0})", pause);

		// For a dead pet the counter still changes, but the need timer, flag and event are left
		// alone.
		if (currentState == PetState.Dead)
			return;
		
		// After the increment the count is at least 1, so every pause call pauses; a resume acts
		// only when the count has reached zero.
		if (pause && pauseIndex > 0) {
			if (currentNeed != null)
				currentNeed.PauseNeedTimer ();
			isPetPaused = true;

			if (pauseToggledEvent != null)
				pauseToggledEvent (false);
		} else if (!pause && pauseIndex <= 0) {
			if (currentNeed != null)
				currentNeed.ResumeNeedTimer ();
			isPetPaused = false;

			if (pauseToggledEvent != null)
				pauseToggledEvent (true);
		}
	}

	void CheckTogglePausePet(State state)
	{
		if (state == State.Game)
			TogglePausePet (false);
	}
	#endregion

	#region Rigidbody Stuff
	/// <summary>
	/// Dragging makes the body kinematic and turns gravity off; releasing restores both. Rotation
	/// is zeroed either way.
	/// </summary>
	public void ToggleDraggable (bool draggable = true)
	{
		myTF.localEulerAngles = Vector3.zero;
		ToggleRigidbody(draggable);
		_myRB.useGravity = !draggable;
	}

	/// <summary>
	/// true makes the body kinematic, so forces and gravity no longer move it; false hands it back
	/// to physics.
	/// </summary>
	public void ToggleRigidbody (bool enable = true)
	{
		if (_myRB != null)
			_myRB.isKinematic = enable;
	}
	#endregion

	#region Pet AI stuff

	public void InitPet ()
	{
		if (_isSelectingANeed)
			return;
		
		// A death saved in an earlier session puts the pet straight back into the dead state, with
		// no animation.
		if (PlayerPrefs.HasKey (PREF_PET_DEAD)) {
			DoDie(EnumUtils.Parse<DiagnosisType>(PlayerPrefs.GetString (PREF_PET_DEAD)), true);
			return;
		}

		if (ClutterManager.generatingOfflinePoop || currentState == PetState.Dead)
			return;

		InitNewNeed();
	}

	void InitNewNeed ()
	{
		if (_isSelectingANeed || godMode)
			return;

		// A fresh base wait is drawn from the Constants range each time a new timer starts.
		_deltaTargetNeedTime = 			Random.Range (Constants.MIN_NEED_WAIT_TIME, Constants.MAX_NEED_WAIT_TIME);
		needCoroutine = 				SetRandomNeedCoroutine(_deltaTargetNeedTime);
		StartCoroutine (needCoroutine);
	}

	IEnumerator SetRandomNeedCoroutine (float tgtTime, float elapsedTime = 0f)
	{
		_isSelectingANeed = true;
		_deltaTargetNeedTime = tgtTime;
		_elapsedDeltaTime = elapsedTime;
		// Target is base + moving extra + cycleCount × increment; with a base of 30, an extra of
		// 10 while moving and cycleCount 2 at an increment of 5, the target is 50 counted seconds.
		float targetTime = 				_deltaTargetNeedTime + _extraDecideNeedTime + MechanicManager.cycleCount * Constants.NEED_WAIT_TIME_CYCLE_INCREMENT;

		// The <= test adds one more pass at the target: with a target of 3, the loop exits only
		// once elapsed reaches 4.
		while (_elapsedDeltaTime <= targetTime) 
		{
			yield return new WaitForSeconds (1f);

			// The target is recomputed every second, so the moving extra applies only while the
			// pet is moving right now and drops away when it stops.
			_extraDecideNeedTime = MyPet.petMovement.isMoving ? Constants.EXTRA_NEED_WAIT_TIME : 0f;
			targetTime = _deltaTargetNeedTime + _extraDecideNeedTime + MechanicManager.cycleCount * Constants.NEED_WAIT_TIME_CYCLE_INCREMENT;

			// The tutorial clause reduces to: all tutorials done, or the whole handbook viewed; it
			// is the exact opposite of the blocking loop below.
			if (!isPetPaused && !MutationManager.imminentMutation && !LevelManager.imminentEvolution && !ClutterManager.generatingOfflinePoop && !SyringeController.isInUse
			    && (TutorialManager.areAllTutorialsCompleted || (!TutorialManager.areAllTutorialsCompleted && HandBookManager.hasViewedAllContents))
			   ) {
				 _elapsedDeltaTime += 1;
			} else {
				// While any blocking condition holds, this polls every 0.15 s without counting;
				// the second in which blocking began is not counted either.
				while (isPetPaused 
			           || MutationManager.imminentMutation 
			           || LevelManager.imminentEvolution 
			           || ClutterManager.generatingOfflinePoop 
			           || SyringeController.isInUse
			           || (!TutorialManager.areAllTutorialsCompleted && !HandBookManager.hasViewedAllContents)) {
					yield return new WaitForSeconds (0.15f);

					// show suspension debug		
					if (debugMode)
						DebugPrintNeedSuspension();
				}
			}

			if (debugMode) 
				Debug.Log(string.Format("Deciding Need elapsedTime:{0} targetTime:{1}", _elapsedDeltaTime, (targetTime + _extraDecideNeedTime)));
		}


		// Reached only after the target is passed; a stopped coroutine never gets here.
		SetRandomNeed();
	}

	void PausePetStartNewNeed ()
	{
		if (!_isSelectingANeed || godMode)
			return;

		if (debugMode)
			Debug.Log(name + " PausePetStartNewNeed elapsed time " + _elapsedDeltaTime);

		if (needCoroutine != null)
			StopCoroutine(needCoroutine);
	}

	void ResumePetStartNewNeed ()
	{
		if (!_isSelectingANeed || godMode)
			return;
		
		if (debugMode)
			Debug.Log(name + " ResumePetStartNewNeed elapsed time " + _elapsedDeltaTime);

		needCoroutine = 				SetRandomNeedCoroutine(_deltaTargetNeedTime, _elapsedDeltaTime);
		StartCoroutine (needCoroutine);
	}

	void SetRandomNeed ()
	{
		// With an existing need or god mode, this returns before _isSelectingANeed is cleared.
		if (godMode || currentNeed != null)
			return;

		_isSelectingANeed = false;

		// A null result means no system was available: the flag is already cleared, the pet keeps
		// moving, and no need starts.
		currentNeed = MechanicManager.GetRandomSystem ();

		if (currentNeed == null) {
			if (debugMode)
				Debug.Log ("PetAI :: SetRandomNeed -- No Random need was generated :: Check MechanicManager.getRandomSystemFromUnlocked()");
			return;
		}

		// Movement stops so the pet can settle before the need begins.
		MyPet.petMovement.ToggleMove(false);
		StartCoroutine (InitNeedCoroutine());
	}

	IEnumerator InitNeedCoroutine ()
	{
		// The need starts after five checks, 0.15 s apart, in which speed is at most 1 and the pet
		// isn't paused; the checks need not be consecutive, so this takes at least 0.75 s.
		int stableCount = 0;
		while(stableCount < 5)
		{
			yield return new WaitForSeconds(0.15f);

			if (MyPet.rb.velocity.magnitude <= 1f && !isPetPaused)
				stableCount++;
		}

		// DoNormalState may have cleared the need during the wait.
		if (currentNeed != null)
			currentNeed.Init ();
	}
	
	public void DoSatisfied ()
	{
		if(CheckState(PetState.Dead))
			return;

		BackgroundMusicController.PlayAudio (AUDIO.Pet_Happy3_1);
		// Cleared before DoNormalState so the InitNewNeed at its end is not blocked.
		_isSelectingANeed = false;
		DoNormalState ();
		StartCoroutine (petAnimController.DoNormalCoroutine ());
	}


	
	public void DoNormalState ()
	{
		// Stops any pending timer; a fresh one is started at the end.
		if (needCoroutine != null)
			StopCoroutine (needCoroutine);
		
		DoNormal ();
		
		SetCurrentState(PetState.Normal);

		if (currentNeed != null) {
			currentNeed.StopRunning ();
			currentNeed = null;
		}

		GameplayUIManager.HideBubble();

		InitNewNeed ();
	}

	IEnumerator DoNormalCoroutine ()
	{
		yield return new WaitForSeconds (2.0f);
		petAnimController.SetAnimState (PetAnimState.beingCalmed);
	}
	
	#endregion

	#region Do items
	/// <summary>
	/// <para>set my pet die</para>
	/// </summary>
	public void Die (int dieInt)
	{
		// Kinematic body holds the corpse still.
		ToggleRigidbody (true);
		SetCurrentState (PetState.Dead);
		BackgroundMusicController.PlayBackgroundMusic(true);
		// A drowning death animates only when _enableSoakedAnim is set; every other kind always
		// animates.
		if (dieInt == (int)PetAnimState.die_water) {
			if (_enableSoakedAnim)
				petAnimController.Die (dieInt);
		} else
			petAnimController.Die (dieInt);
		
		// Stops every coroutine started on this component, including the need timer, need
		// start-up, and the animation coroutines launched from here.
		StopAllCoroutines();
	}

	public void GetBigger ()
	{
		petAnimController.SetAnimState(PetAnimState.eating);
		petAnimController.SetActionState(PetActionState.jump);

		// Each call adds 0.05 on every axis: a scale of 1 becomes 1.05.
		myTF.localScale = myTF.localScale + (Vector3.one * 0.05f);
	}

	public void GetBigger (float amount)
	{
		myTF.localScale = myTF.localScale + (Vector3.one * amount);
	}

	public void SetScale (Vector3 scale)
	{
		myTF.localScale = scale;
	}

	public Vector3 getScale {
		get {
			return myTF.localScale;
		}
	}

	public void DoRandomPoop ()
	{
		if (CheckState(PetState.Dead))
			return;

		string poopBreed = string.Empty;
		// 10% golden chance, doubled to 20% while double output is active.
		float goldenPoopChance = 0.1f * (ClutterManager.isDoubleOutput ? 2 : 1);
		if (Random.value <= goldenPoopChance)
			poopBreed = "GoldenPoop";
		else poopBreed = "Poop";

		DoPoop(poopBreed);
	}

	//poop animation
	public void DoPoop (string poopName = "Poop")
	{
		petAnimController.SetActionState (PetActionState.poop);
		//instantiate poop to throw a bit
		Vector3 direction = Vector3.zero;
		// The integer Random.Range excludes its upper bound, giving 0 or 1: an even split between
		// up-left and up-right.
		if (Random.Range (0, 2) == 1) {
			direction = new Vector3 (0.5f, 1f, 0f);
		} else {
			direction = new Vector3 (-0.5f, 1f, 0f);
		}

		// poopName must match a prefab under Resources/Prefabs/Poop.
		GameObject go = Instantiate (Resources.Load ("Prefabs/Poop/" + poopName)) as GameObject;
		go.transform.position = myTF.position;
		go.GetComponent<Rigidbody> ().AddForce (direction * 300f);

		BackgroundMusicController.PlayRandom(AUDIO.Pet_GetHit1_1, AUDIO.Poop);

		// Small recoil impulse on the pet itself.
		MyPet.rb.AddForce (new Vector3(0.5f, 0.5f, 0f) * 3, ForceMode.Impulse);

	}

	public void DoEat (FoodController food)
	{
		weight += food.foodSize;
		food.Despawn ();
		petAnimController.SetActionState (PetActionState.jump);
	}

	public void DoDie (DiagnosisType diagnosis, bool isInitialization = false)
	{
		Debug.LogFormat("PetAI:DoDie({0},{1})", diagnosis, isInitialization);
		// A second death call is ignored, so the recorded cause and the dying state stay as first
		// set.
		if (currentState == PetState.Dead) {
			return;
		}
		// Restoring a saved death uses the no-animation pose and makes no handbook updates.
		if (isInitialization) {
			Die ((int)PetAnimState.die_noAnim);
		} else {
			switch (diagnosis) {
			case DiagnosisType.Starvation:
				Die ((int)PetAnimState.die_normal);
				HandBookManager.UpdateHandbook (HandbookType.Starvation);
				break;
			case DiagnosisType.Bloated:
				Die ((int)PetAnimState.die_overFood);
				break;
			case DiagnosisType.ImbalanceDiet:
			case DiagnosisType.ExperimentalDrug:
				Die ((int)PetAnimState.die_overFood);
				break;
			case DiagnosisType.Concussion:
				HandBookManager.UpdateHandbook (HandbookType.HitTop);
				Die ((int)PetAnimState.die_dirtyoverPoke);
				break;
			case DiagnosisType.SleepDeprivation:
				Die ((int)PetAnimState.die_noAction);
				break;
			case DiagnosisType.SoakedToDeath:
				Die ((int)PetAnimState.die_water);
				break;
			case DiagnosisType.VitaminDeficiency:
				HandBookManager.UpdateHandbook (HandbookType.Sick);
				Die ((int)PetAnimState.die_poison);
				break;
			case DiagnosisType.Insomnia:
				HandBookManager.UpdateHandbook (HandbookType.Insomnia);
				Die ((int)PetAnimState.die_exhausted);
				break;
			case DiagnosisType.Overpoke:
				Die ((int)PetAnimState.die_normal);
				HandBookManager.UpdateHandbook (HandbookType.Overpoke);
				break;
			case DiagnosisType.Boredom:
				Die ((int)PetAnimState.die_normal);
				HandBookManager.UpdateHandbook (HandbookType.Bored);
				break;
			case DiagnosisType.Filthy:
				Die ((int)PetAnimState.die_dirty);
				HandBookManager.UpdateHandbook (HandbookType.Shower);
				break;
			default:
				Die ((int)PetAnimState.die_normal);
				break;
			}
		}

		// An existing key means the death was already recorded; the first stored cause is kept,
		// and GameManager is told this is a repeat.
		bool isAlreadyDead = false;
		// save pref that pet is dead
		if (PlayerPrefs.HasKey (PREF_PET_DEAD))
			isAlreadyDead = true;
		else
			PlayerPrefs.SetString (PREF_PET_DEAD, diagnosis.ToString ());

		causeOfDeath = diagnosis;
		GameManager.SetStateToDying(isAlreadyDead);
	}

	public void ClearPrefData ()
	{
		// Once the key is gone, InitPet no longer restores the death.
		PlayerPrefs.DeleteKey (PREF_PET_DEAD);
	}
	#endregion

	#region States
	// States
	public void DoNormal ()
	{
		GameplayUIManager.HideBubble();
		petAnimController.SetAnimState (PetAnimState.beingCalmed);
	}

	public void DoAfraid (bool abrupt = false)
	{
		SetCurrentState(PetState.Afraid, abrupt);
	}
	
	public void DoTired ()
	{
		SetCurrentState(PetState.Tired);
	}
	
	public void DoSleep ()
	{
		SetCurrentState(PetState.Asleep);
	}

	public void DoWakeUp ()
	{
		SetCurrentState(PetState.Awakening);
	}
	
	public void DoPoke ()
	{
		petAnimController.DoPoke ();
		BackgroundMusicController.PlayRandom(AUDIO.AnnoyedSFX, AUDIO.Pet_Vocal3_1);
	}
	
	public bool CheckState (PetState state)
	{
		return state == currentState;
	}

	public void SetLevel (int lvl, bool isLevelUp = true)
	{
		petAnimController.DoLevelUp (lvl, isLevelUp);
	}


	public void SetCurrentState (PetState newState, bool abrupt = false)
	{
		// The state is stored before the switch; Normal and any unlisted state change neither
		// animation nor status text.
		currentState = newState;
		switch (currentState)
		{
			case PetState.Awakening:
				petAnimController.SetAnimState (PetAnimState.sleeping);
				GameplayUIManager.UpdateStatus("Awakening");
				break;
			case PetState.Tired:
				GameplayUIManager.UpdateStatus("Tired");
				petAnimController.SetAnimState(PetAnimState.sleeping);
				break;
			case PetState.Asleep:
				GameplayUIManager.UpdateStatus("Asleep");
				petAnimController.SetAnimState(PetAnimState.sleeping1);
				break;
			case PetState.Afraid:
				GameplayUIManager.UpdateStatus("Afraid");
				petAnimController.SetAnimState(PetAnimState.scared); //scared	
				break;
			case PetState.Hungry:
				petAnimController.SetAnimState(PetAnimState.dirty);	//hungry
				GameplayUIManager.UpdateStatus("HUNGRY");
				break;
			case PetState.Bored:
				petAnimController.SetAnimState(PetAnimState.drowing); //playing
				GameplayUIManager.UpdateStatus("Bored");
				break;
			case PetState.Estatic:
				petAnimController.SetActionState(PetActionState.dancing); //dancing
				GameplayUIManager.UpdateStatus("Ecstatic");
				break;
			case PetState.Dirty:
				petAnimController.SetAnimState(PetAnimState.dirty); //smelly
				GameplayUIManager.UpdateStatus("Dirty");
				break;
			case PetState.Clean:
				petAnimController.SetActionState(PetActionState.dancing);
				GameplayUIManager.UpdateStatus("Clean");
				break;
			case PetState.Sick:
				GameplayUIManager.UpdateStatus("Sick");
				petAnimController.SetAnimState(PetAnimState.sick);
				break;
			case PetState.Normal:
			default:
				break;

		}
		// An abrupt change starts the controller's return-to-normal coroutine instead of updating
		// the emotion display.
		if (abrupt)
			StartCoroutine (petAnimController.DoNormalCoroutine ());
		else 
			GameplayUIManager.UpdateEmotion(newState);
	}

	#endregion
	
	#region Slow Motion

	public void StopTime ()
	{
		// Scale 0 freezes everything on scaled time, including WaitForSeconds-based coroutines
		// such as the need timer.
		Time.timeScale = 0f;
	}

	public void SlowTime ()
	{
		// 0.02, a fiftieth of normal speed.
		Time.timeScale = 2f * 0.01f;;
	}

	public void NormalTime ()
	{
		Time.timeScale = 1;
	}
	#endregion
	#endregion
	#region Private Methods
	#region Debug
	void DebugPrintNeedSuspension ()
	{
		if (!debugMode)
			return;
		// Each reason is appended only when its condition holds; the pieces are joined with no
		// separators.
		string suspendDebug = "Suspending need due to ";
		suspendDebug += isPetPaused ? "PetPause:" + isPetPaused : string.Empty;
		suspendDebug += MutationManager.imminentMutation ? "Imminent Mutation:" + MutationManager.imminentMutation : string.Empty;
		suspendDebug += LevelManager.imminentEvolution ? "Imminent Evolution:" + LevelManager.imminentEvolution : string.Empty;
		suspendDebug += !TutorialManager.areAllTutorialsCompleted ? "Tutorial Incomplete" : string.Empty;
		suspendDebug += !HandBookManager.hasViewedAllContents ? "Haven't read Handbook" : string.Empty;
		suspendDebug += SyringeController.isInUse ? "Syringe On" : string.Empty;
		Debug.Log(suspendDebug);
	}
	#endregion
	#endregion
}
