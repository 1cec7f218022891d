/*
 * Runs a food dispenser the player drags down from above the screen. If it is released low enough
 * while hunger is the pet's current need, it spawns random food prefabs in a repeating coroutine
 * until it is hidden or touched again. Toggle tweens it between a shown position and a hide point
 * above the screen, raises toggledEvent and deactivates the object after hiding. The shown
 * position uses the saved horizontal viewport spot, one unit below the top. Static state holds the
 * live food count and a running balance that shifts which food is picked.
 */
using UnityEngine;
using System.Collections;

public class FoodTubeController : InteractableObject {
	
	public static event UnityEngine.Events.UnityAction<bool> toggledEvent;
	
	const float MAX_TUBE_Y_POSITION = 7.5f;
	const float MIN_TUBE_Y_POSITION = 7.5f;
	const float MAX_TUBE_X_POSITION = 3.5f;
	const float MIN_TUBE_X_POSITION = -3.5f;
	const string PREF_LAST_X_POS = "LastXPos";
	const int MAX_FOOD_INDEX = 3;
	
	static int _foodHealthIndex;
	
	public static int unconsumedCount;
	public GameObject arrowGO;
	public GameObject lightsGO;
	
	GameObject _myGO;
	
	bool _isGeneratingFood;
	bool _isFoodTubeShown;
	
	Vector3 _deltaPos = Vector3.zero;
	readonly Vector3 ORIG_POSITION_OFFSET = new Vector3(0f, -1f, 0f);
	readonly Vector3 SHOW_LOCAL_POSITION = new Vector3(0f, 10.5f, 0f);
	
	Vector3 _touchStartPos = Vector3.zero;
	static FoodTubeController _instance;
	
	/// <summary>
	/// Spawn interval in seconds: 0.85 (1 minus 15%) when the stomach level is 4 or more, otherwise
	/// 1.
	/// </summary>
	float _foodSpawnRate { 
		get{
			if (PetData.stomachLevel >= 4) {
				float defaultSpawnRate = 1f;
				return defaultSpawnRate - (defaultSpawnRate * 0.15f);
			}
			return 1f;
		}
	}
	
	float _lastXPos
	{
		get {
			// The saved horizontal viewport position persists in PlayerPrefs across sessions and
			// defaults to 0.5, the screen centre.
			return PlayerPrefs.GetFloat(PREF_LAST_X_POS, 0.5f);
		}
		set {
			PlayerPrefs.SetFloat(PREF_LAST_X_POS, value);
		}
	}
	
	protected override void Awake() {
		base.Awake();
		_myGO = gameObject;
		unconsumedCount = 0;
		hidePosition = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 1.17f, 10f));
	}
	
	public override void Init() {
		StopAllCoroutines();
		_deltaPos = Vector3.zero;
		_isGeneratingFood = false;
		_isFoodTubeShown = false;
		_foodHealthIndex = 0;
	}
	
	public override void Reset() {
		Toggle(false);
	}
	
	public override void Toggle(bool show = true) {
		// The depth is the negated camera z, which puts the point on the world z = 0 plane for a
		// camera facing along z.
		originalPosition = Camera.main.ViewportToWorldPoint(new Vector3(_lastXPos, 1f, -Camera.main.transform.position.z));
		originalPosition += ORIG_POSITION_OFFSET;
		hidePosition = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 2f, -Camera.main.transform.position.z));
		var pos = show ? originalPosition : hidePosition;
		
		if (!show) {
			Init();
		} 
		else
		{
			_myGO.SetActive(true);
		}
		
		_isFoodTubeShown = show;
		arrowGO.SetActive(show);
		lightsGO.SetActive(false);
		if (toggledEvent != null) {
			toggledEvent(show);
		}
		
		// iTween calls OnReachedTargetPosition by name when the 0.25 second move ends, which
		// deactivates the tube only if it was hidden.
		iTween.MoveTo(gameObject, iTween.Hash("position", pos, "time", 0.25f, "easeType", "linear", "OnComplete", "OnReachedTargetPosition"));
	}
	
	void OnReachedTargetPosition() {
		if (!_isFoodTubeShown) _myGO.SetActive(false);
	}
	public void StagingPostion()
	{
		myTF.localPosition = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 1f, 10f));
	}
	
	public override void OnTouch(Vector3 touchPos) {
		
		// Touching during generation stops the spawn coroutine and resets the flags, so the tube
		// must be released low again to restart spawning.
		if (_isGeneratingFood) {
			Init();
		}
		
		_touchStartPos = touchPos;
	}
	
	public override void OnDrag(Vector3 touchPos) {
		// Moves by the change since the previous drag event, not since the first touch, because
		// _touchStartPos is updated at the end of each call.
		_deltaPos = touchPos - _touchStartPos;
		Vector3 newPos = myTF.position + _deltaPos;
		
		// While the drag would put the tube at or below local y 10.5, y is pinned one unit below
		// the shown position and the lights turn on, so only x follows the finger there.
		if((myTF.localPosition + _deltaPos).y <= SHOW_LOCAL_POSITION.y) {
			newPos.y = originalPosition.y + ORIG_POSITION_OFFSET.y;
			lightsGO.SetActive(true);
		}
		myTF.position = newPos;
		_touchStartPos = touchPos;
	}
	
	public override void OnDragComplete() {
		// Releasing when hunger is not the pet's current need hides the tube instead of starting
		// food.
		if (MyPet.ai.currentNeed != HungerSystem.instance) {
			Toggle(false);
			return;
		}
		if (myTF.localPosition.y <= SHOW_LOCAL_POSITION.y) {
			Activate();
			// Stores the release x so the next Toggle shows the tube at the same horizontal spot.
			_lastXPos = Camera.main.WorldToViewportPoint(myTF.position).x;
		}
	}
	
	public override void Activate() {
		if (debugMode)
			Debug.LogFormat("{0}FoodTubeController:Activate()", name);
		if (_isGeneratingFood) {
			return;
		}
		lightsGO.SetActive(true);
		arrowGO.SetActive(false);
		_isGeneratingFood = true;
		StartCoroutine(GenerateFoodCoroutine(0.25f));
	}
	
	IEnumerator GenerateFoodCoroutine(float delay) {
		yield return new WaitForSeconds(delay);
		GenerateFood();
	}
	
	void GenerateFood() {
		if (MyPet.ai.CheckState ( PetState.Dead )) 
			return;
		if (!MyPet.ai.isPetPaused) {
			// Integer Random.Range excludes its max, giving 1 to 4; picks 1 and 2 lower the
			// balance, and 3 and 4 raise it.
			int foodGenerateIndex = Random.Range(1, 5);
			
			if (foodGenerateIndex <= 2) {
				_foodHealthIndex--;
			} 
			else {
				_foodHealthIndex++;
			}
			
			// When the balance passes 3 either way, the pick moves up by 2 with wraparound: 1
			// becomes 3, 2 becomes 4, and 3 or 4 becomes 1. For example, balance 4 with pick 3
			// loads Food1.
			if (Mathf.Abs(_foodHealthIndex) > MAX_FOOD_INDEX) {
				foodGenerateIndex += 2;
				if(foodGenerateIndex > 4) {
					foodGenerateIndex = 1;
				}
			}
			GameObject clone = Instantiate(Resources.Load<GameObject>("Prefabs/Foods/Food" + foodGenerateIndex));
			clone.transform.position = myTF.position;
			unconsumedCount ++;
		}
		// Reschedules itself even while the pet is paused, so spawning resumes after the pause;
		// only a dead pet ends the chain.
		StartCoroutine(GenerateFoodCoroutine(_foodSpawnRate));
	}
	
	/// <summary>
	/// Caches the first FoodTubeController found in the scene on first access.
	/// </summary>
	public static FoodTubeController instance
	{
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<FoodTubeController>();
			}
			return _instance;
		}
	}
}
