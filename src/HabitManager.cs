/*
 * Runs a timed efficiency mode and grants coins for time spent away. Both are clocked by
 * UnbiasedTime.Instance.Now() and saved in PlayerPrefs as DateTime.ToBinary strings. When
 * enableOfflineCoins is set, Awake restores or starts the efficiency window and Start pays coins
 * for the gap since the last saved game time. Update then runs a one-second tick that expires the
 * mode, moves its reset time and rewrites the last game time. Start reads the saved time before
 * the first Update overwrites it.
 */
using System;
using UnityEngine;

public class HabitManager : MonoBehaviour
{

    const string PREF_EFFICIENCY = "EFFICIENCY";
    const string PREF_LAST_GAME_TIME = "LASTGAMETIME";

    public static bool efficientMode { get; private set; }
    public static DateTime efficiencyExpiration;

    public static DateTime efficiencyResetTime;

    private float deltaUpdateTime;

    public bool enableOfflineCoins;

    void Awake()
    {
        if (enableOfflineCoins)
        {
            StartUpCheck();
        }
    }

    void StartUpCheck()
    {
        deltaUpdateTime = Time.unscaledTime + 1;

        if (PlayerPrefs.HasKey(PREF_EFFICIENCY))
        {
            efficiencyResetTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(PREF_EFFICIENCY)));
            Debug.Log("HabitManager.StartUpCheck - efficiencyResetTime " + efficiencyResetTime);
            // A saved reset time for which CompareSeconds against now gives zero or less restarts
            // the mode; otherwise efficientMode keeps its current value.
            if (TimeManager.CompareSeconds(efficiencyResetTime, UnbiasedTime.Instance.Now()) <= 0)
                InitEfficiency();
        }
        else
        {
            InitEfficiency();
        }
    }

    void Start()
    {
        if(enableOfflineCoins)
            SetOfflineCoins();
    }

    void SetOfflineCoins()
    {
        if (PlayerPrefs.HasKey(PREF_LAST_GAME_TIME))
        {
            DateTime lastGameTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(PREF_LAST_GAME_TIME)));
            double seconds = TimeManager.CompareSeconds(UnbiasedTime.Instance.Now(), lastGameTime);
            // Twenty coins per minute away, truncated: 90 seconds gives 1.5 × 20 = 30 coins, while
            // a gap under three seconds gives zero and pays nothing.
            int amount = (int)(seconds / 60 * 20);
            if (amount > 0)
                StartCoroutine(GainOfflineCoins(amount));
        }
    }

    System.Collections.IEnumerator GainOfflineCoins(int amount)
    {
        yield return new WaitForSeconds(1f);

        MoneyManager.AddCoins(amount, false);
    }

    void InitEfficiency()
    {
        efficientMode = true;
        // Opens a 600-second window and drops the saved reset time, so after expiry the next tick
        // writes a new one 3600 seconds ahead.
        efficiencyExpiration = UnbiasedTime.Instance.Now().AddSeconds(600);
        PlayerPrefs.DeleteKey(PREF_EFFICIENCY);
    }

    void Update()
    {
        if (!enableOfflineCoins)
            return;

        if (Time.unscaledTime >= deltaUpdateTime)
        {
            deltaUpdateTime = Time.unscaledTime + 1;
            CheckEfficiencyDuration();
            WriteLastGameTime();
        }
    }

    void CheckEfficiencyDuration()
    {
        if (TimeManager.CompareSeconds(efficiencyExpiration, UnbiasedTime.Instance.Now()) <= 0 && efficientMode)
        {
            efficientMode = false;
        }
        else if (!efficientMode)
        {
            if (PlayerPrefs.HasKey(PREF_EFFICIENCY))
            {
                // While the mode is off, each one-second tick moves the saved reset time one
                // second later.
                efficiencyResetTime = efficiencyResetTime.AddSeconds(1);
                PlayerPrefs.SetString(PREF_EFFICIENCY, efficiencyResetTime.ToBinary().ToString());
            }
            else
            {
                efficiencyResetTime = UnbiasedTime.Instance.Now().AddSeconds(3600);
                PlayerPrefs.SetString(PREF_EFFICIENCY, efficiencyResetTime.ToBinary().ToString());
            }
        }
    }

    void WriteLastGameTime()
    {
        PlayerPrefs.SetString(PREF_LAST_GAME_TIME, UnbiasedTime.Instance.Now().ToBinary().ToString());
    }
}
