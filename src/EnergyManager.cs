/*
 * Treats energy as a deadline. Buying energy sets `expireDateTime` to now plus the item's seconds
 * and records that duration as `expireTotalSeconds`, and both are saved to PlayerPrefs.
 * `CheckEnergy` runs every second from TimeManager. While ClutterManager is spawning poop it
 * pushes the deadline forward a second; otherwise it refreshes the bar and, once time is up, sets
 * `isNoEnergy` and starts a death sequence that later opens the energy shop. `Start` restores the
 * saved deadline, or grants the first item's duration when none was saved.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;

public class EnergyManager : MonoBehaviour
{
    #region EVENTS
    public static event UnityAction<bool> energyShopToggledEvent;
    public static event UnityAction<bool> energyBarToggledEvent;
    public static event UnityAction<float> energyBarUpdatedEvent;
    public static event UnityAction<List<EnergyData>> energyItemsSetEvent;
    #endregion

    const string PREF_ENERGY_EXPIRE_DATE_TIME = "EnergyExpireDateTime";
    const string PREF_ENERGY_EXPIRE_TOTAL_SECONDS = "EnergyExpireTotalSeconds";

    /// <summary>
    /// Below 300 seconds left, energy counts as low, and the reminder notification targets this
    /// point.
    /// </summary>
    const double LOW_ENERGY_SECONDS_THRESHOLD = 300d;

    static EnergyManager _instance;

    IEnumerator deathNoEngergyCoroutine;

    public static DateTime expireDateTime { get; private set; }
    public static bool isNoEnergy { get; private set; }
    public static bool isLowEnergy { get; private set; }
    public static int expireTotalSeconds { get; private set; }

    

    // quick accessor
    public static double secondsRemaining { get { return TimeManager.CompareSeconds(expireDateTime, UnbiasedTime.Instance.Now()); } }

    public static List<EnergyData> energyDatas { get { return DatabaseManager.GetDatabase<EnergyData>().items; } }

	#region MAIN METHODS

	void Awake()
    {
        _instance = this;
	}

    void OnEnable()
    {
        NotificationLocalManager.scheduleNotificationsEvent += ScheduleNotification;
        TimeManager.secondPassedEvent += CheckEnergy;
    }

    void Start()
    {
        // we get the data saved on prefs
        if(PlayerPrefs.HasKey(PREF_ENERGY_EXPIRE_DATE_TIME))
        {
            expireDateTime = DateTimeUtils.GetPlayerPrefs(PREF_ENERGY_EXPIRE_DATE_TIME, new DateTime());
            expireTotalSeconds = PlayerPrefs.GetInt(PREF_ENERGY_EXPIRE_TOTAL_SECONDS);

            // check if energy is still left
            if (TimeManager.CompareSeconds(expireDateTime, UnbiasedTime.Instance.Now()) > 0)
            {
                isNoEnergy = false;
            }
            else
            {   // if expired, set as no energy bar and do death
                DoDeathFromNoEnergy();
            }
        }
        else
        {   // otherwise, set to the first energy cost simulating the gaining of free energy
            // First run only; this needs at least one item in the energy database.
            ReplenishEnergy(energyDatas[0].expireSeconds);
        }

        if (energyItemsSetEvent != null)
            energyItemsSetEvent(energyDatas);
    }

    void OnDisable()
    {
        NotificationLocalManager.scheduleNotificationsEvent -= ScheduleNotification;
        TimeManager.secondPassedEvent -= CheckEnergy;
    }

    static void Write()
    {
        DateTimeUtils.SetPlayerPrefs(PREF_ENERGY_EXPIRE_DATE_TIME, expireDateTime);
        PlayerPrefs.SetInt(PREF_ENERGY_EXPIRE_TOTAL_SECONDS, expireTotalSeconds);
    }
	#endregion

	void CheckEnergy()
	{
        // if offline then any poop adds to energy
        if (ClutterManager.generatingOfflinePoop)
        {
            // Both values grow together, so, for example, 150 s of 600 s becomes 151 of 601 and
            // the bar barely moves.
            expireDateTime = expireDateTime.AddSeconds(1);
            expireTotalSeconds++;
            Write();
            return;
        }

        UpdateEnergyBar();

        // The check is inclusive, so exactly 0 s left counts as empty. The flag makes `NoEnergy`
        // run only once per outage.
        if (IsEnergyLessThan(0) && isNoEnergy == false)
            NoEnergy();

        // Otherwise a pet revived while out of energy dies of it again; NoEnergy above starts its
        // own death, so this is skipped in the call that runs it.
        else if (MyPet.ai.CheckState(PetState.Dead) == false && isNoEnergy == true)
            DoDeathFromNoEnergy();
	}

    void UpdateEnergyBar()
    {
        // Fraction of the bought duration still left, e.g. 150 s left of 600 s gives 0.25; none
        // once NoEnergy has set the total to 0.
        float ratio = expireTotalSeconds > 0 ? ((float)secondsRemaining / (float)expireTotalSeconds) : 0f;
        // At exactly 300 s left the low flag is already set.
        isLowEnergy = IsEnergyLessThan(LOW_ENERGY_SECONDS_THRESHOLD) ? true : false;
        if (energyBarUpdatedEvent != null)
            energyBarUpdatedEvent(ratio);

    }

    void NoEnergy()
    {
        isNoEnergy = true;
        // A zero total makes the bar ratio 0, and moving the deadline to now keeps the remaining
        // time from going further negative.
        expireTotalSeconds = 0;
        expireDateTime = UnbiasedTime.Instance.Now();

        StateManager.Set(State.Game);

        // The handle is kept so `DeathNoEnergyCoroutine` can stop it.
        deathNoEngergyCoroutine = DeathNoEnergyCoroutine();
        StartCoroutine(deathNoEngergyCoroutine);
    }


    void DoDeathFromNoEnergy()
    {
        isNoEnergy = true;
        StartCoroutine(DeathNoEnergyCoroutine());
    }

    IEnumerator DeathNoEnergyCoroutine()
    {
        if (MyPet.ai.CheckState(PetState.Dead))
        {
            if(deathNoEngergyCoroutine != null)
                StopCoroutine(deathNoEngergyCoroutine);

            yield return null;
        }

        // The pet dies 0.25 s in, and the shop opens 1.25 s after that.
        yield return new WaitForSeconds(.25f);

        MyPet.ai.DoDie(DiagnosisType.NoEnergy, false);

        yield return new WaitForSeconds(1.25f);
        ToggleUIEnergyShop();
    }

    public static void BuyEnergy(EnergyData itemData)
    {
        Cost cost = itemData.cost;

        // if not enough for its cost
        if (MoneyManager.CheckCost(cost) == false)
        {
            UIMessageBox.DoShowNotEnoughMoney(cost, null, null);
            return;
        }

        // spend money for its cost
        MoneyManager.SpendCurrency(cost);
        // The new purchase replaces any time still left, because `ReplenishEnergy` counts from
        // now.
        _instance.ReplenishEnergy(itemData.expireSeconds);
        ToggleUIEnergyShop(false);

        // ask if wants to receive notification
        if (NotificationLocalManager.isNotificationEnergyLocalEnabled)
            return;

        UIMessageBox.DoShowNotification("Would you like to receive a reminder when your energy is running low?", SettingManager.ToggleEnergyNotification);
        UITop.HideHidableMenu();
    }

    #region EVENTS UI EVENTS
    public static void ToggleUIEnergyBar(bool show = true)
    {
        if (energyBarToggledEvent != null)
            energyBarToggledEvent(show);
    }

    public static void ToggleUIEnergyShop(bool show = true)
    {
        if (energyShopToggledEvent != null)
            energyShopToggledEvent(show);
    }
	#endregion

	#region REPLENISH METHODS
	void ReplenishEnergy(int expireSeconds)
    {
        expireTotalSeconds = expireSeconds;
        // The deadline is now plus the item seconds; leftover energy is not added.
        expireDateTime = UnbiasedTime.Instance.Now().AddSeconds(expireTotalSeconds);

        isNoEnergy = false;

        UpdateEnergyBar();
        Write();
    }
    #endregion

    public static bool IsEnergyLessThan(double amount)
    {
        if (TimeManager.CompareSeconds(expireDateTime, UnbiasedTime.Instance.Now()) <= amount)
            return true;

        return false;
    }

    void ScheduleNotification()
    {
        // if not enabled for notifications
        if (NotificationLocalManager.isNotificationEnergyLocalEnabled == false)
            return;

        // With less than 300 s left, the alert fires in 5 s. With 900 s left, it fires in 600 s,
        // when 300 s remain.
        double notifyTime = 5d;

        if(secondsRemaining >= LOW_ENERGY_SECONDS_THRESHOLD)
            notifyTime = (expireDateTime.AddSeconds(-LOW_ENERGY_SECONDS_THRESHOLD) - UnbiasedTime.Instance.Now()).TotalSeconds;
        
        DateTime alertTimeUTC = DateTime.Now.AddSeconds(notifyTime);

        NotificationLocalManager.ScheduleFixedTimeNotifications("Low Energy", "Low Energy!", alertTimeUTC, false, 1);
    }

    public static double GetHighestExpireSeconds()
    {
        // The energy database must be an `EnergyDatabase` for this cast to succeed.
        return ((EnergyDatabase)DatabaseManager.GetDatabase<EnergyData>()).GetHighestExpireSeconds();
    }
}
