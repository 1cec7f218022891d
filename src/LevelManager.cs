using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The pet's level. Once the score reaches EVO_SCORE_REQUIREMENTS[level] an evolution is
/// scheduled EVO_TIME[level] seconds ahead on the unbiased clock, so it keeps counting while the
/// app is closed. When it is due, and the pet is in play with no need running, the pet evolves to
/// the next level. The level and the evolution time are saved in PlayerPrefs.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static event UnityAction<EvolutionData, TimeSpan> evolutionStartedEvent;
    public static event UnityAction<TimeSpan> evolutionUpdateEvent;
    public static event UnityAction evolutionEndedEvent;

    private const string PREF_PET_LEVEL = "PetLevel";
    private const string PREF_EVOLUTION_TIME = "EvolutionTime";

    /// <summary>
    /// With this many seconds left the need countdown holds, as it does for mutations.
    /// </summary>
    private const double IMMINENT_EVOLUTION_SECONDS = 10d;
    private const float TRANSITION_SECONDS = 2f;

    private static LevelManager _instance;
    private static EvolutionData _evolutionData;

    public static int petLevel { get; private set; }
    public static bool imminentEvolution { get; private set; }
    /// <summary>
    /// From the imminent seconds before an evolution to the end of its animation; no random event
    /// starts meanwhile (GameEventManager).
    /// </summary>
    public static bool transitioning { get { return _evolving || imminentEvolution; } }
    private static bool _evolving;

    public static bool scheduledForEvolution { get { return _evolutionData != null; } }

    public static bool isMaxLevel { get { return petLevel >= Constants.MAX_LEVEL; } }

    /// <summary>
    /// The score (cumulative exp) at which the current level evolves; at the max level the last
    /// requirement.
    /// </summary>
    public static int expNeededToLevelUp
    {
        get
        {
            int index = Mathf.Min(petLevel, Constants.EVO_SCORE_REQUIREMENTS.Length - 1);
            return Constants.EVO_SCORE_REQUIREMENTS[index];
        }
    }

    private static TimeSpan remainingTime
    {
        get { return _evolutionData.evolutionTime - UnbiasedTime.Instance.Now(); }
    }

    #region MAIN METHODS
    void Awake()
    {
        _instance = this;

        petLevel = PlayerPrefs.GetInt(PREF_PET_LEVEL, 0);
        _evolutionData = PlayerPrefs.HasKey(PREF_EVOLUTION_TIME)
            ? new EvolutionData(DateTimeUtils.GetPlayerPrefs(PREF_EVOLUTION_TIME, UnbiasedTime.Instance.Now()))
            : null;
        imminentEvolution = false;
        _evolving = false;
    }

    void OnEnable()
    {
        TimeManager.secondPassedEvent += UpdateEvolution;
    }

    void Start()
    {
        // Covers a score that reached the requirement in an earlier session.
        CheckEvolution();
    }

    void OnDisable()
    {
        TimeManager.secondPassedEvent -= UpdateEvolution;
    }
    #endregion

    /// <summary>
    /// Schedules the evolution once the score reaches the requirement of the current level.
    /// </summary>
    public static void CheckEvolution()
    {
        if (isMaxLevel || scheduledForEvolution || transitioning)
            return;

        if (ScoreManager.currentScore < expNeededToLevelUp)
            return;

        int index = Mathf.Min(petLevel, Constants.EVO_TIME.Length - 1);
        _evolutionData = new EvolutionData(UnbiasedTime.Instance.Now().AddSeconds(Constants.EVO_TIME[index]));
        DateTimeUtils.SetPlayerPrefs(PREF_EVOLUTION_TIME, _evolutionData.evolutionTime);

        Debug.LogFormat("LevelManager:CheckEvolution - level {0} evolves at {1}", petLevel, _evolutionData.evolutionTime);
        FireEvolutionStartedEvent();
    }

    public static void FireEvolutionStartedEvent()
    {
        if (!scheduledForEvolution)
            return;

        if (evolutionStartedEvent != null)
            evolutionStartedEvent(_evolutionData, remainingTime);
    }

    /// <summary>
    /// Runs every second.
    /// </summary>
    void UpdateEvolution()
    {
        imminentEvolution = false;
        if (!scheduledForEvolution || transitioning)
            return;

        TimeSpan remaining = remainingTime;
        if (remaining.TotalSeconds <= IMMINENT_EVOLUTION_SECONDS)
            imminentEvolution = true;

        if (remaining.TotalSeconds <= 0 && allowEvolve)
            StartCoroutine(EvolveCoroutine());
        else if (evolutionUpdateEvent != null)
            evolutionUpdateEvent(remaining);
    }

    /// <summary>
    /// The pet evolves only while it is in play, alive and not in the middle of a need.
    /// </summary>
    static bool allowEvolve
    {
        get
        {
            return StateManager.Compare(State.Game)
                && MyPet.ai != null
                && !MyPet.ai.CheckState(PetState.Dead)
                && !MyPet.inNeed;
        }
    }

    IEnumerator EvolveCoroutine()
    {
        _evolving = true;

        petLevel++;
        PlayerPrefs.SetInt(PREF_PET_LEVEL, petLevel);
        _evolutionData = null;
        PlayerPrefs.DeleteKey(PREF_EVOLUTION_TIME);
        Debug.LogFormat("LevelManager:EvolveCoroutine - petLevel={0}", petLevel);

        GameplayUIManager.DoLevelUp();
        MyPet.ai.SetLevel(petLevel, true);
        // A higher level holds more poop.
        ClutterManager.UpdateMaxPoop();

        yield return new WaitForSeconds(TRANSITION_SECONDS);

        _evolving = false;
        imminentEvolution = false;

        if (evolutionEndedEvent != null)
            evolutionEndedEvent();

        // Exp gathered beyond the requirement may already be enough for the next level.
        CheckEvolution();
        ScoreManager.OnScoreUpdated();
    }

    /// <summary>
    /// Pays coins to make the evolution due now; it happens at once when the pet is free,
    /// otherwise at the next second it is.
    /// </summary>
    public static void BuyFinishEvolution(int cost)
    {
        if (!scheduledForEvolution)
            return;

        Cost evolutionCost = new Cost(CurrencyType.Coin, cost);
        if (!MoneyManager.CheckCost(evolutionCost))
        {
            UIMessageBox.DoShowNotEnoughMoney(evolutionCost);
            return;
        }

        MoneyManager.SpendCurrency(evolutionCost);

        _evolutionData.UpdateTime(UnbiasedTime.Instance.Now());
        DateTimeUtils.SetPlayerPrefs(PREF_EVOLUTION_TIME, _evolutionData.evolutionTime);

        if (_instance != null)
            _instance.UpdateEvolution();
    }

    /// <summary>
    /// A new pet starts at level 0 with no evolution scheduled.
    /// </summary>
    public static void Reset()
    {
        if (_instance != null)
            _instance.StopAllCoroutines();

        petLevel = 0;
        _evolutionData = null;
        imminentEvolution = false;
        _evolving = false;

        PlayerPrefs.DeleteKey(PREF_PET_LEVEL);
        PlayerPrefs.DeleteKey(PREF_EVOLUTION_TIME);

        if (evolutionEndedEvent != null)
            evolutionEndedEvent();
    }
}
