/*
 * Tracks how many lives (pet restarts) the player may spend, kept in the server game save, and
 * adds one every 900 seconds until the count reaches 5, using a refill deadline stored in
 * PlayerPrefs. The static constructor catches up on refills earned while the game was closed.
 * While a deadline is pending, CheckNextAllowableBuyPetTime listens to
 * TimeManager.secondPassedEvent and adds a life when the deadline passes;
 * ClearNextAllowableNewPetRefill deletes the deadline and stops listening. ConsumeBuyPet spends a
 * life, resets pet-related managers and reloads scene 0, and two events report count and countdown
 * changes.
 */
using System;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public static class BuyPetManager {
    public static event UnityAction allowableBuyPetCountUpdatedEvent;
    public static event UnityAction<double> timeRemainingUpdatedEvent;

    private const string GS_NUM_ALLOWABLE_RESETS          = "numAllowableResets";
    private const string PREF_ALLOWABLE_BUY_PET_COUNT    = "AllowableBuyPetCount";
    private const string PREF_NEXT_ALLOWABLE_BUY_PET_TIME = "NextAllowableBuyPetTime";

    /// <summary>
    /// Seconds per timed refill.
    /// </summary>
    private const int NEXT_ALLOWABLE_BUY_PET_TIME         = 900; // 15 minutes
    /// <summary>
    /// Timed refills stop at this count; UpdateAllowableBuyPetCount can still raise it above this.
    /// </summary>
    private const int MAX_FREE_TIMED_BUY_PET_COUNT        = 5;

    /// <summary>
    /// In-memory copy of the stored deadline, read each second by CheckNextAllowableBuyPetTime.
    /// </summary>
    private static DateTime _nextAllowableBuyPetTime;


    /// <summary>
    /// Catch-up example: deadline 12:00, now 12:40 gives 2400 s past, so 1 + 2400/900 = 3 refills.
    /// With 1 life the sum 4 is under 5, 600 s of the current period are used, the next deadline is
    /// 300 s away and the count becomes 4. With 3 lives the sum 6 is capped, only 2 are added and
    /// the deadline is cleared.
    /// </summary>
    static BuyPetManager() {
        if (ShopManager.isUnlimited || allowableBuyPetCount >= MAX_FREE_TIMED_BUY_PET_COUNT) {
            return;
        }
        else {
            if (PlayerPrefs.HasKey(PREF_NEXT_ALLOWABLE_BUY_PET_TIME)) {
                _nextAllowableBuyPetTime = DateTimeUtils.GetPlayerPrefs(PREF_NEXT_ALLOWABLE_BUY_PET_TIME, new DateTime());
                int numTimesPastCurrentLimit = 0;

                if (UnbiasedTime.Instance.Now() >= _nextAllowableBuyPetTime) {
                    numTimesPastCurrentLimit++;
                    double totalSeconds = (UnbiasedTime.Instance.Now() - _nextAllowableBuyPetTime).TotalSeconds;
                    int val = (int)(totalSeconds / NEXT_ALLOWABLE_BUY_PET_TIME);
                    numTimesPastCurrentLimit += val;

                    int sum = numTimesPastCurrentLimit + allowableBuyPetCount;
                    if (sum < MAX_FREE_TIMED_BUY_PET_COUNT) {
                        int secondsSinceNextAllowableBuyPetTime = (int)(totalSeconds - (val * NEXT_ALLOWABLE_BUY_PET_TIME));
                        SetNextAllowableBuyPetTime(NEXT_ALLOWABLE_BUY_PET_TIME - secondsSinceNextAllowableBuyPetTime);
                    }
                    else if (sum >= MAX_FREE_TIMED_BUY_PET_COUNT) {
                        numTimesPastCurrentLimit = MAX_FREE_TIMED_BUY_PET_COUNT - allowableBuyPetCount;
                        ClearNextAllowableNewPetRefill();
                    }

                    allowableBuyPetCount += numTimesPastCurrentLimit;
                    OnAllowableBuyPetCountUpdated();
                }
                else {
                    // Deadline still ahead: re-arm with the remaining whole seconds, which also
                    // resubscribes the tick handler for this session.
                    int seconds = (int)(_nextAllowableBuyPetTime - UnbiasedTime.Instance.Now()).TotalSeconds;
                    SetNextAllowableBuyPetTime(seconds);
                }
            }
            else {
                // No stored deadline: start a full 900-second countdown.
                SetNextAllowableBuyPetTime(NEXT_ALLOWABLE_BUY_PET_TIME);
            }
        }
    }

    /// <summary>
    /// Read from the server save with a default of 10 when absent, which is above the refill cap,
    /// so a fresh save starts no timer; writes sync automatically.
    /// </summary>
    public static int allowableBuyPetCount {
        get {
            return GameSaveManager.GetInt(GS_NUM_ALLOWABLE_RESETS, 10, isServerGameSave: true);
        }
        set {
            GameSaveManager.SetInt(GS_NUM_ALLOWABLE_RESETS, value, true, SyncBehaviour.AutoSync);
        }
    }

    /// <summary>
    /// Unlimited players can always buy, whatever the count.
    /// </summary>
    public static bool allowBuyPet {
        get {
            return allowableBuyPetCount > 0 || ShopManager.isUnlimited;
        }
    }

    private static void OnAllowableBuyPetCountUpdated() {
        if (allowableBuyPetCountUpdatedEvent != null) {
            allowableBuyPetCountUpdatedEvent();
        }
    }

    private static void OnTimeRemainingUpdated(double secondsRemaining) {
        if (timeRemainingUpdatedEvent != null) {
            timeRemainingUpdatedEvent(secondsRemaining);
        }
    }

    /// <summary>
    /// Stops the refill timer and notifies listeners without changing the stored count.
    /// </summary>
    public static void SetUnlimitedPet() { 
        ClearNextAllowableNewPetRefill();
        OnAllowableBuyPetCountUpdated();
    }

    /// <summary>
    /// A negative count spends lives; the result is clamped at 0. Below the cap every call starts a
    /// fresh full 900-second countdown, replacing any partial one; at or above it the countdown is
    /// reported as 0 and cleared.
    /// </summary>
    public static void UpdateAllowableBuyPetCount(int count = 1) {
        allowableBuyPetCount += count;
        if (allowableBuyPetCount < 0) {
            allowableBuyPetCount = 0;
        }

        if (allowableBuyPetCount < MAX_FREE_TIMED_BUY_PET_COUNT) {
            SetNextAllowableBuyPetTime(NEXT_ALLOWABLE_BUY_PET_TIME);
        }
        else {
            OnTimeRemainingUpdated(0);
            ClearNextAllowableNewPetRefill();
        }

        OnAllowableBuyPetCountUpdated();
    }

    public static void ConsumeBuyPet(int amount = 1) {
        if (!allowBuyPet) {
            // With no life left, a message box offers the life shop and nothing is reset.
            UIMessageBox.DoShow(LocalizeUtils.Localize("NO MORE LIVES"), LocalizeUtils.Localize("Buy more Lives?"), ShopManager.CenterOnLifeShop, "OK", null, string.Empty, null);
            return;
        }

        AlbumManager.DeleteEntireAlbum();

        // Spends one life before the managers are reset; loading scene 0 comes last so the new
        // scene starts from the reset state.
        UpdateAllowableBuyPetCount(-1);
        MutationManager.RemoveAll();
        ScoreManager.UpdateLifeTimeDistance();
        WorldManager.ResetWorld();
        PetData.UpdatePetNumber();
        MyPet.ai.ClearPrefData();
        TimeManager.ResumeTime();

        LevelManager.Reset();
        ScoreManager.ResetScore();
        MutationManager.Reset();
        PetData.ResetReviveFromVideoReward();
        MechanicManager.ResetCycleCounter();
        SkinnerManager.ResetSkinnerTime();

        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Runs each second while subscribed. At zero or less from CompareSeconds one life is added,
    /// which re-arms or clears the timer; otherwise the countdown is broadcast only while no life
    /// is available.
    /// </summary>
    private static void CheckNextAllowableBuyPetTime() {
        if (allowableBuyPetCount >= MAX_FREE_TIMED_BUY_PET_COUNT) { return; }

        double secondsRemaining = TimeManager.CompareSeconds(_nextAllowableBuyPetTime, UnbiasedTime.Instance.Now());
        if (secondsRemaining <= 0) {
            UpdateAllowableBuyPetCount();
        }
        else {
            if (!allowBuyPet) {
                OnTimeRemainingUpdated(secondsRemaining);
            }
        }
    }

    /// <summary>
    /// Sets deadline = now + seconds, subscribes the tick handler and persists the deadline so the
    /// static constructor can resume it next launch.
    /// </summary>
    private static void SetNextAllowableBuyPetTime(int seconds) {
        _nextAllowableBuyPetTime = UnbiasedTime.Instance.Now().AddSeconds(seconds);
        TimeManager.secondPassedEvent += CheckNextAllowableBuyPetTime;
        DateTimeUtils.SetPlayerPrefs(PREF_NEXT_ALLOWABLE_BUY_PET_TIME, _nextAllowableBuyPetTime);
    }

    /// <summary>
    /// Deleting the key makes the next launch start a full countdown if the count is below the cap.
    /// </summary>
    private static void ClearNextAllowableNewPetRefill() {
        PlayerPrefs.DeleteKey(PREF_NEXT_ALLOWABLE_BUY_PET_TIME);

        TimeManager.secondPassedEvent -= CheckNextAllowableBuyPetTime;
    }
}
