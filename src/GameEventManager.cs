/*
 * Schedules timed random events: when the deadline passes or R is released, it waits for normal
 * gameplay, enters the event state and gives UIEvent two cards. SetEvent takes the picked card and
 * opens UIAskForMoney, whose confirmed (video) or cancelled event applies the event's second or
 * first modifier and restarts the timer. The timer and ready flag are static and shared, while the
 * chosen event and the event count live on the instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameEventManager : MonoBehaviour {
	private const string PREFS_EVENT_TIME = "EventTime";

	static private bool _eventReady = false;
	/// <summary>
	/// Compared against Time.time in CheckEventTime; Reset sets it 3600 seconds ahead, and
	/// InitEvent sets it to Mathf.Infinity while an event is open.
	/// </summary>
	static private float _eventTime = 0;

	public EventData _selectedEvent;

    public static bool noExp { get; private set; }
    public static bool noMoney { get; private set; }
    public static bool zen { get; private set; }

    private int eventCount;

	private static GameEventManager _instance;

	private void Awake() {
        noMoney = false;
        noExp = false;
        zen = false;
        Reset ();
	}

	/// <summary>
	/// Load the time left to reset the event.
	/// </summary>
	public static void LoadData() {
		if (PlayerPrefs.HasKey(PREFS_EVENT_TIME)) {
			string time = PlayerPrefs.GetString(PREFS_EVENT_TIME, _eventTime.ToString());
			_eventTime = DatabaseUtils.GetFloat(time, 0);
		}
		else if (_eventTime <= 0) {
			_eventTime = 3600;
			// Only write when there is no key being stored
			instance.Write();
		}
	}

	/// <summary>
	/// Write the time left to the event to be generated.
	/// </summary>
	private void Write() {
		PlayerPrefs.SetString(PREFS_EVENT_TIME, _eventTime.ToString());
	}

	private void OnEnable() {
		UIAskForMoney.confirmedEvent += AcceptVideoEvent;
		UIAskForMoney.cancelledEvent += AcceptEvent;
	}

	private void OnDisable() {
		UIAskForMoney.confirmedEvent -= AcceptVideoEvent;
		UIAskForMoney.cancelledEvent -= AcceptEvent;
	}

	/// <summary>
	/// Reset timer
	/// </summary>
	public static void Reset() {
		_eventTime = Time.time + 3600;
		_eventReady = false;
	}

	private void AcceptPaidEvent() {
		ApplyEvent(1);
	}

	private void AcceptVideoEvent() {
		// The ad's return to the event state paused time again and showed the cards again.
		UIEvent.instance.Toggle(false);
		TimeManager.ResumeTime();
		ApplyEvent(1);
	}

	private void AcceptEvent() {
		ApplyEvent();
	}

	private void ApplyEvent(int lvl = 0) {
		// Both UIAskForMoney handlers end here. The state check makes the call a no-op unless an
		// event is open, and the state change just after keeps a second call from applying the
		// event twice.
		if (!StateManager.Compare(State.GameEvent)) {
			return;
		}

		StateManager.Set(State.Game);
		// Entering the event paused time (StateManager); it runs again as the event ends.
		TimeManager.ResumeTime();

        // lvl 0 (cancel) picks the default modifier and lvl 1 (video) the next one; a zero
        // modifier returns before the Reset at the end, leaving the timer as InitEvent set it.
        float modifier = _selectedEvent.modifiers[lvl];

        if (modifier == 0) {
            return;
        }

		switch(_selectedEvent.eventType) {
			case GameEventType.Obesity:
                MyPet.ai.GetBigger(modifier);
				break;
			case GameEventType.ExtraMoney:
				// Scales the coin cap by the modifier, truncated toward zero; for example, a cap
				// of 1000 with 0.25 gives 250 coins.
				int money = (int)(MoneyManager.maxCoin * modifier);
				MoneyManager.AddCoins(money, false);
				break;
			case GameEventType.LostMoney:
				break;
			case GameEventType.Confusion:
				// Stopping by name first restarts the timed flags instead of running two
				// coroutines, where the earlier one would clear the flags too soon.
				StopCoroutine("ConfusionCoroutine");
				StartCoroutine("ConfusionCoroutine", modifier);
				break;
			case GameEventType.Epiphany:
				break;
			case GameEventType.Zen:
				StopCoroutine("ZenCoroutine");
				StartCoroutine("ZenCoroutine", modifier);
				break;
			case GameEventType.Mutation:
				break;
			case GameEventType.Infection:
				break;
            case GameEventType.Jackpot:
                if(modifier > 0) {
					ClutterManager.instance.InitDiarrhea((int)modifier, false);
                }
                break;
        }

        Reset();
	}

	private System.Collections.IEnumerator ConfusionCoroutine(float time) {
		noExp = true;
		noMoney = true;
		yield return new WaitForSeconds(time);
		noExp = false;
		noMoney = false;
	}

    private System.Collections.IEnumerator ZenCoroutine(float time) {
        zen = true;
        yield return new WaitForSeconds(time);
        zen = false;
    }

	private void Update() {
		if (_eventReady) {
			InitEvent();
		}
		else {
			CheckEventTime();
		}
	}

	private void CheckEventTime() {		
		if(Time.time >= _eventTime) {
			_eventReady = true;
		}
		else if(Input.GetKeyUp(KeyCode.R)) {
			_eventReady = true;
		}
	}

	private void InitEvent() {
		// Checked every frame while ready, so the event waits until gameplay is in the Game state,
		// the pet is alive and no level transition runs.
		if (!StateManager.Compare(State.Game) || MyPet.ai.CheckState(PetState.Dead) || LevelManager.transitioning) {
			return;
		}

		StateManager.Set(State.GameEvent);
		_eventReady = false;
		_eventTime = Mathf.Infinity;

		GenerateRandomEvents();
	}

	private void GenerateRandomEvents()
	{
		List<EventData> items = new List<EventData>();

        eventCount++;

        // The third event of this instance pairs the Jackpot with a bad event; all other draws mix
        // one good and one bad event in random order.
        if(eventCount == 3) {
			items.Add(EventDatabase.GetEvent(GameEventType.Jackpot));
            items.Add(EventDatabase.GetRandomNegativeEvent());
        }
		// Merge
		else if(Random.value <= 0.5f) {
			items.Add(EventDatabase.GetRandomPositiveEvent());
			items.Add(EventDatabase.GetRandomNegativeEvent());
		}
		// Interchange the sides while generating event, so that randomization is enhanced
		else {
			items.Add(EventDatabase.GetRandomNegativeEvent());
			items.Add(EventDatabase.GetRandomPositiveEvent());
		}
		

		UIEvent.instance.SetEventCards(items);
	}

	public static void SetEvent(EventData eventItem)
	{
		instance._selectedEvent = eventItem;
		UIEvent.instance.Toggle(false);

		UIEvent.imageHolder.parent = UIAskForMoney.instance.imgGO.transform;

		UIAskForMoney.ShowFullPanel(instance._selectedEvent);
	}

	public static GameEventManager instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<GameEventManager>();
			}
			return _instance;
		}
	}
}
