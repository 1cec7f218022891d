/*
 * Keeps a capped poop meter, a rewarded-video poop cooldown, and a count of poop earned while the
 * game was closed, and spawns bursts of poop. `Start` restores the cooldown and the last saved
 * time, then turns the elapsed seconds into one offline poop per 36 s. `Init` runs on
 * MutationManager's loading event and adds that count plus the saved meter into the meter, so it
 * relies on `Start` having run first. Every second `UpdateOfflineTime` resaves the current time
 * and refreshes the video indicator. `InitDiarrhea` halts the machines and runs coroutines that
 * spawn poop, count down `_offlinePoopCount` and finally release the pet.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;


public class ClutterManager : MonoBehaviour
{
    #region EVENTS
    public static event UnityAction<bool> videoRewardAvailableEvent;
    public static event UnityAction<string> videoPoopUpdatedEvent;
    public static event UnityAction<int, int> poopBarUpdatedEvent;
    #endregion

    #region CONSTANTS
    const string PREFS_NEXT_DIARRHEA_REWARD_TIME = "NextDiarrheaTime";
    const string PREFS_DIARRHEA_VIDEO_REWARD_COUNT = "DiarrheaVideoRewardCount";
    const string PREFS_POOP_METER = "PoopMeterAmount";
    const string PREF_DOUBLE_OUTPUT = "DoubleOutput";
    const string PREF_OFFLINE_TIME = "OfflineTime";
    /// <summary>
    /// Seconds per offline poop; one hour away yields 3600 / 36 = 100 poops before the cap.
    /// </summary>
    const double POOP_GENERATION_RATE = 36d;
    #endregion

    // Wing And Leg References
    static List<PoopController> _allPoopies = new List<PoopController>();

    // Singleton
    public static ClutterManager instance;

    // Static Vars
    static int _poopMeterAmount = 0;

    // rewarded video vars
    static int _diarrheaRewardCount = 0;
    /// <summary>
    /// This is the moment the video reward becomes available again. It is saved as `ToBinary` text
    /// so it survives restarts.
    /// </summary>
    static DateTime _nextDiarrheaRewardTime;

    // offline vars
    static int _offlinePoopCount = 0;
    static DateTime _offlineTime;
    /// <summary>
    /// While true, EnergyManager extends energy each second instead of draining it, and CameraPos
    /// applies its x offset.
    /// </summary>
    public static bool generatingOfflinePoop { get; private set; }

    float _invulnerableTime;
    IEnumerator _poopCoroutine;

    /// <summary>
    /// The cap grows with head mutations and pet level. With one Common head, one Uncommon head and
    /// level 2: am = 2 + 10 = 12, and the cap is (20 + 12) × (1 + 1) = 64.
    /// </summary>
    static int _maxPoopAmount
    {
        get
        {
            int am = MutationManager.GetBodyPartRarityCount(MutationType.Head, Rarity.Common) * 2;
            am += MutationManager.GetBodyPartRarityCount(MutationType.Head, Rarity.Uncommon) * 10;
            am += MutationManager.GetBodyPartRarityCount(MutationType.Head, Rarity.Rare) * 50;
            return (int)((20 + am) * (1 + (0.5f * LevelManager.petLevel)));
        }
    }

    #region QUICK ACCESSORS
    /// <summary>
    /// A boost needs something in the meter and a pet that is not in need.
    /// </summary>
    public static bool allowPoopBoost { get { return _poopMeterAmount > 0 && !MyPet.inNeed; } }
    public static bool isDoubleOutput { get { return PlayerPrefs.HasKey(PREF_DOUBLE_OUTPUT) || ShopManager.monsterPackSet; } }

    /// <summary>
    /// This becomes true once the saved reward time is now or in the past.
    /// </summary>
    public static bool allowVideoPoop { get { return (_nextDiarrheaRewardTime - UnbiasedTime.Instance.Now()).TotalSeconds <= 0; } }
    
    #endregion

    #region MAIN METHODS
    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        TimeManager.secondPassedEvent += UpdateOfflineTime;
        NotificationLocalManager.scheduleNotificationsEvent += ScheduleNotification;
        MutationManager.loadingFinishedEvent += Init;
    }

    //
    // During Start, we restore the reward and offline times saved from the previous session
    //
    void Start()
    {
        // Defaulting to now makes the video reward available on the very first run.
        _nextDiarrheaRewardTime = DateTimeUtils.GetPlayerPrefs(PREFS_NEXT_DIARRHEA_REWARD_TIME, UnbiasedTime.Instance.Now());
        _diarrheaRewardCount = PlayerPrefs.GetInt(PREFS_DIARRHEA_VIDEO_REWARD_COUNT, 0);

        _offlineTime = DateTimeUtils.GetPlayerPrefs(PREF_OFFLINE_TIME, UnbiasedTime.Instance.Now());
        // `_offlineTime` is resaved every second, so this measures the time the game was not
        // running. For example, 10800 s gives 300 poops, which `Init` later clamps to the cap.
        _offlinePoopCount = (int)(TimeManager.CompareSeconds(UnbiasedTime.Instance.Now(), _offlineTime) / POOP_GENERATION_RATE);
        
        ToggleVideoRewardIndicator(allowVideoPoop);
    }

    void OnDisable()
    {
        TimeManager.secondPassedEvent -= UpdateOfflineTime;
        NotificationLocalManager.scheduleNotificationsEvent -= ScheduleNotification;
        MutationManager.loadingFinishedEvent -= Init;
    } 
    #endregion

    #region REWARDED VIDEO
    static void ToggleVideoRewardIndicator(bool isShown = true)
    {
        // show the rewarded video notif
        if (videoRewardAvailableEvent != null)
            videoRewardAvailableEvent(isShown);
    }

    static void SetNextDiarrheaVideoRewardTime()
    {
        // pick the cooldown for the current usage count, capped at the last entry
        _nextDiarrheaRewardTime = UnbiasedTime.Instance.Now().AddSeconds(Constants.VIDEO_REWARD_POOP_TIME[Mathf.Min(Constants.VIDEO_REWARD_POOP_TIME.Length - 1, _diarrheaRewardCount)]);
        UnityEngine.Debug.Log(string.Format("RewardUsageCount:{0} NextUsageTime:{1}", _diarrheaRewardCount, _nextDiarrheaRewardTime));
        WriteNextDiarrheaRewardTime();
    }
    
    static void WriteNextDiarrheaRewardTime()
    {
        // This uses the same binary-text form as the offline time, so both can be read back the
        // same way.
        PlayerPrefs.SetString(PREFS_NEXT_DIARRHEA_REWARD_TIME, _nextDiarrheaRewardTime.ToBinary().ToString());
    }
    
    /// <summary>
    /// This waits for mutation loading because the cap reads head mutation counts. It also assumes
    /// `Start` has already set `_offlinePoopCount`.
    /// </summary>
    public static void Init()
    {
        // restore poop meter amount from previous session
       // Offline poop goes into the meter, which UpdatePoopMeter clamps to the cap.
       UpdatePoopMeter(_offlinePoopCount + PlayerPrefs.GetInt(PREFS_POOP_METER, 0));
    }

    public static void UpdatePoopMeter(int amount = 1)
    {
        // Additions and subtractions are clamped. With meter 60 and cap 64, adding 10 gives 64,
        // and a negative amount never drops the meter below 0.
        _poopMeterAmount = Mathf.Clamp(_poopMeterAmount + amount, 0, _maxPoopAmount);
        
        // The meter is saved on every change, so `Init` can restore it next session.
        PlayerPrefs.SetInt(PREFS_POOP_METER, _poopMeterAmount);

        if (poopBarUpdatedEvent != null)
            poopBarUpdatedEvent(_poopMeterAmount, _maxPoopAmount);
    }

    /// <summary>
    /// This rebroadcasts the cap when it may have changed. The meter itself is not re-clamped here.
    /// </summary>
    public static void UpdateMaxPoop()
    {
        if (poopBarUpdatedEvent != null)
            poopBarUpdatedEvent(_poopMeterAmount, _maxPoopAmount);
    }

    public static void InitDiarrheaVideoReward()
    {
        // cannot call video diarrhea when
        // - cooldown hasnt reached yet
        // - not on main menu
        // - not on normal state
        if (!allowVideoPoop || !StateManager.Compare(State.MainMenu) || MyPet.ai.currentState != PetState.Normal)
            return;

        if (!AdsManager.isRewardedVideoAvailable)
            return;
        
        // The count is raised and saved before the ad is shown. The cooldown itself is only set in
        // the reward callback.
        _diarrheaRewardCount++;
        PlayerPrefs.SetInt(PREFS_DIARRHEA_VIDEO_REWARD_COUNT, _diarrheaRewardCount);

        // switch to game state
        StateManager.Set(State.Game);

        AdsManager.ShowRewardedVideoAd(instance.DiarrheaVideoReward, null);

        // ask pet to idle and take a break
        MyPet.ai.TogglePausePet(true);
        ToggleVideoRewardIndicator(false);
    }

    /// <summary>
    /// The reward callback sets the next cooldown from the count, spawns a cap-sized burst, and
    /// fills the meter by the cap.
    /// </summary>
    void DiarrheaVideoReward()
    {
        SetNextDiarrheaVideoRewardTime();
        instance.InitDiarrhea(_maxPoopAmount);
        UpdatePoopMeter(_maxPoopAmount);
        
        if (NotificationLocalManager.isNotificationVideoPoopLocalEnabled)
            return;
    }
    #endregion

    #region POOP GENERATION
    public static void DoPoopBoost()
    {
        // cannot call poop boost when
        // - still no poop meter
        if (!allowPoopBoost)
            return;

        // The burst uses the whole meter, and the next line subtracts the same amount, leaving the
        // meter at 0.
        instance.InitDiarrhea(_poopMeterAmount);
        UpdatePoopMeter(-_poopMeterAmount);
    }

    /// <summary>
    /// A revive spawns a cap-sized burst of the fixed "Poop" item instead of random poop, and skips
    /// the review prompt afterwards.
    /// </summary>
    public static void DoRevivePoop()
    {
        if (TutorialManager.areAllTutorialsCompleted)
            instance.InitDiarrhea(_maxPoopAmount, true);
    }

    //
    // Spawns the given amount of poop, capped at the max poop amount, one every 0.02s.
    // The spawning is done in the coroutines below
    //
    public void InitDiarrhea(int poopCount, bool fromRevive = false)
    {
        // Nothing spawns for a zero or negative count, or while energy is out.
        if (poopCount <= 0 || EnergyManager.isNoEnergy)
            return;

        // `_offlinePoopCount` is reused here as the countdown for the spawn coroutine, so the
        // offline count from `Start` is replaced.
        if (poopCount > _maxPoopAmount)
            _offlinePoopCount = _maxPoopAmount;
        else
            _offlinePoopCount = poopCount;

        _invulnerableTime = _offlinePoopCount * 0.033333335f;
        _invulnerableTime++;

        // Bring Pet to idle and stop spawning game elements
        MechanicManager.ToggleMachines(false);
        MechanicManager.StopSystem();

        // let our pet generate all the poop
        generatingOfflinePoop = true;
        
        GameplayUIManager.UpdateStatus("I'm Pooping!");
        StartCoroutine(SpawnOfflinePoopCoroutine(fromRevive));
    }

    IEnumerator SpawnOfflinePoopCoroutine(bool fromRevive = false)
    {
        // Spawning takes one poop per 0.02 s wait, so 64 poops take at least 1.28 s.
        while (_offlinePoopCount > 0)
        {
            yield return new WaitForSeconds(0.02f);

            // Spawn poop at random location on the screen
            if (fromRevive)
                MyPet.ai.DoPoop("Poop");
            else
                MyPet.ai.DoRandomPoop();

            _offlinePoopCount--;
        }

        // The end sequence runs only after every poop is spawned.
        yield return StartCoroutine(EndOfOfflinePoopCoroutine(fromRevive));
    }

    IEnumerator EndOfOfflinePoopCoroutine(bool fromRevive = false)
    {
        // `generatingOfflinePoop` stays true for 4 s after the last spawn, which keeps energy
        // extending and the camera offset active.
        yield return new WaitForSeconds(4f);
        generatingOfflinePoop = false;

        if(fromRevive == false)
            SettingManager.DoAskPopUpReviewAfterPoop();

        yield return null;

        GameplayUIManager.UpdateStatus("Done Pooping!");

        // if not dead, then proceed to idle, otherwise on diagnosis
        if (!EnergyManager.isNoEnergy)
            MyPet.ai.InitPet();

        MyPet.ai.TogglePausePet(false);
    }

    /// <summary>
    /// This stops only the coroutine stored in `_poopCoroutine`, if one is set.
    /// </summary>
    public void Reset()
    {
        if (_poopCoroutine == null)
            return;

        StopCoroutine(_poopCoroutine);
        _poopCoroutine = null;
    }

    /// <summary>
    /// Duplicates are ignored, so each poop appears in the list at most once.
    /// </summary>
    public static void AddActivePoop(PoopController poop)
    {
        if (_allPoopies.Contains(poop))
            return;

        _allPoopies.Add(poop);
    }

    public static void DespawnPoop(PoopController poop)
    {
        if(_allPoopies.Contains(poop))
        {
            _allPoopies.Remove(poop);
        }

        // `Despawn` runs even for poop that was never added to the list.
        poop.Despawn();
    }

    public static void DestroyAllPoopies()
    {
        // The loop walks backwards because entries are removed during it. Destroyed objects
        // compare equal to null in Unity, and those are dropped without a despawn.
        for(int i = _allPoopies.Count - 1; i >= 0; i--)
        {
            PoopController p = _allPoopies[i];

            if (p == null)
            {
                _allPoopies.Remove(p);
            }
            else
            {
                DespawnPoop(p);
            }
        }

        instance.Reset();
    }
    #endregion

    #region NOTIFICATION METHODS
    void ScheduleNotification()
    {
        // if not enabled for notifications
        if (NotificationLocalManager.isNotificationVideoPoopLocalEnabled == false)
            return;

        // The seconds left on the unbiased clock are moved onto the local clock, which is what the
        // scheduler is given.
        DateTime alertTimeUTC = DateTime.Now.AddSeconds((_nextDiarrheaRewardTime - UnbiasedTime.Instance.Now()).TotalSeconds);
        NotificationLocalManager.ScheduleFixedTimeNotifications("Free Poop", "You've got free Poop!", alertTimeUTC, false, 1);
    }
    #endregion

    #region UPDATES ONLINE / OFFLINE
    void UpdateOfflineTime()
    {
        // This timestamp is what `Start` subtracts from next session to count offline poop.
        _offlineTime = UnbiasedTime.Instance.Now();
        PlayerPrefs.SetString(PREF_OFFLINE_TIME, _offlineTime.ToBinary().ToString());

        bool updatedVideoIndicator = allowVideoPoop;
        ToggleVideoRewardIndicator(updatedVideoIndicator);

        // stop updating
        if (updatedVideoIndicator)
            return;
        
        if(videoPoopUpdatedEvent != null)
        {
            // The countdown is sent only while the reward is still on cooldown.
            TimeSpan timeSpan = TimeSpan.FromSeconds((_nextDiarrheaRewardTime - UnbiasedTime.Instance.Now()).TotalSeconds);
            videoPoopUpdatedEvent(DateTimeUtils.TimeSpanToString(timeSpan));
        }
    }

    [ContextMenu("Set Offline Time To Yesterday")]
    void SetOfflineTimeToYesterday()
    {
        // After this, the next `Start` counts 86400 / 36 = 2400 offline poops before the cap.
        PlayerPrefs.SetString(PREF_OFFLINE_TIME, UnbiasedTime.Instance.Now().AddDays(-1).ToBinary().ToString());
    }
    #endregion

    #region DEBUG METHODS
    public static void ResetDiarrheaVideoReward()
    {
        // Setting the reward time to now makes the video available at the next check.
        _nextDiarrheaRewardTime = UnbiasedTime.Instance.Now();
        WriteNextDiarrheaRewardTime();

        _diarrheaRewardCount = 0;
        PlayerPrefs.DeleteKey(PREFS_DIARRHEA_VIDEO_REWARD_COUNT);
    }

    public static void SetNextDiarrheaVideoRewardIn5Seconds()
    {
        _nextDiarrheaRewardTime = UnbiasedTime.Instance.Now().AddSeconds(5);
        WriteNextDiarrheaRewardTime();
    }
    #endregion
}
