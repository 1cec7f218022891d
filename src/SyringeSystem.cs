/*
 * Handles the sickness need. Init marks the pet Sick and, after 2 s, opens the syringe picker in
 * Use mode. ChoosedSyringe shows the syringe and, if the pet is still Sick, starts a 15 s timer;
 * when it runs out the pet dies of VitaminDeficiency. SyringeController calls NeedFullfiled after
 * an injection, which ends the sickness tutorial.
 */
using UnityEngine;
using System.Collections;

public class SyringeSystem : NeedSystem
{
	private const float _syringeTime = 15f;
	
	public override void Reset()
	{
		base.Reset();
		stateType = PetState.Growing;
	}
	
	public override void Init()
	{
		base.Init();
		if(debugMode) Debug.Log("SyringeSystem:Init()");
		MyPet.ai.SetCurrentState(PetState.Sick, false);
		StartCoroutine(SyringeAnimCoroutine());
	}
	
	private IEnumerator SyringeAnimCoroutine()
	{
		yield return new WaitForSeconds(2);
		UISyringes.DoToggle(SyringeMode.Use);
		MyPet.ai.SetCurrentState(PetState.Sick, false);
	}
	
	/// <summary>
	/// The syringe is shown either way, but the timer starts only while the pet is Sick.
	/// </summary>
	public void ChoosedSyringe()
	{
		if(MyPet.ai.currentState != PetState.Sick)
		{
			MyPet.ai.DoNormalState();
		}
		SyringeController.instance.Toggle(true);
		if(MyPet.ai.currentState == PetState.Sick)
		{
			StartNeedTimer(_syringeTime);
		}
		else
		{
			MyPet.ai.DoNormalState();
		}
	}
	
	protected override void NeedTimerIsUp()
	{
		MyPet.ai.DoDie(DiagnosisType.VitaminDeficiency, false);
	}

	public override void NeedFullfiled()
	{
		base.NeedFullfiled();
		TutorialManager.EndTutorialByType(TutorialType.Sickness);
	}

	/// <summary>
	/// Found once with FindObjectOfType and then cached.
	/// </summary>
	public static SyringeSystem instance
	{
		get 
		{
			if(_instance==null)
			{
				_instance = FindObjectOfType<SyringeSystem>();
			}
			return _instance;
		}
	}
	private static SyringeSystem _instance;
}
