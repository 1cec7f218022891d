/*
 * Schedules a random hunger interval, switches a Normal pet to Hungry once it elapses, and on
 * eating restarts that same interval.
 */
using UnityEngine;

public class Hungry : MonoBehaviour {
	public static Hungry instance;
	public GameObject foodTube;
	public float foodTimer,eatAmount;
	/// <summary>
	/// Last random interval, which setEatAmount reuses instead of drawing a new one.
	/// </summary>
	float _nextHungerTime;

	void Awake () {
		instance = this;
	}
	
	void OnEnable () {
		setFeedTime();
	}
	
	void FixedUpdate () {
		// The Normal check keeps this from firing again after the pet is already Hungry.
		if (Time.time >= foodTimer && MyPet.ai.CheckState(PetState.Normal))
		{
			//Feed Me
			MyPet.ai.SetCurrentState(PetState.Hungry, false);
			MyPet.ai.petAnimController.SetAnimState((int)SpriteStates.HUNGRY);
		}
	}

	public void setFeedTime () {
		_nextHungerTime = Random.Range (Constants.HUNGRY_MIN, Constants.HUNGRY_MAX);
		foodTimer = Time.time + _nextHungerTime;
	}
	public void setEatAmount () {
		foodTimer = Time.time + _nextHungerTime;
		// For example, a 30-second interval adds 10.
		eatAmount+=_nextHungerTime/3;
	}

}
