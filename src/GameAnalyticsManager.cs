/*
 * Sends Unity Analytics custom events for installs, daily retention, tutorials, syringes, lives,
 * evolutions, coins and purchases. Most events start from basicDataDict, a dictionary built fresh
 * on each access with mutation count, owned syringes, a lives value and rounded pet distance, and
 * then add their own fields. Install and retention reporting happens in the static constructor,
 * which runs on the first use of the class. Each bought or bonus syringe also bumps a persisted
 * counter that sends a milestone event at set totals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameAnalyticsManager {
    private const string PREF_INSTALL_DATE_TIME        = "InstallDateTime";
    private const string PREF_LAST_SEND_RETAIN_DATE_TIME = "LastSendRetainDateTime";
    private const string PREF_TOTAL_SYRINGES           = "TotalSyringes";

    /// <summary>
    /// Milestone totals; when the running count equals one, an event named "TotalSyringes" plus
    /// that number is sent, e.g. the 15th syringe sends "TotalSyringes15".
    /// </summary>
    private static readonly int[] NUM_OWNED_SYRINGE_CATEGORIES = new int[] { 5, 10, 15, 20, 25, 30, 40, 50, 75, 100, 125, 150, 200 };

    /// <summary>
    /// The first run stores the install time and sends "Install". The first run on each later
    /// calendar day sends "Retain" with days counted from the install date. Other launches on the
    /// day of the last report send nothing.
    /// </summary>
    static GameAnalyticsManager() {
        if (PlayerPrefs.HasKey(PREF_INSTALL_DATE_TIME)) {
            // Dates are stored as DateTime.ToBinary strings and compared by local calendar date.
            if (DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(PREF_LAST_SEND_RETAIN_DATE_TIME))).Date != DateTime.Now.Date) {
                DateTime installDateTime = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(PREF_INSTALL_DATE_TIME)));

                // Counts whole calendar days and ignores time of day: installed at 23:50 on day 1
                // and launched at 00:10 on day 3 gives 2.
                int daysSinceInstall = (int)((DateTime.Now.Date - installDateTime.Date).TotalDays);
                Dictionary<string, object> customParams = new Dictionary<string, object>() { { "days", daysSinceInstall } };
                UnityEngine.Analytics.Analytics.CustomEvent("Retain", customParams);
                // Stamping today stops further launches today from reporting again.
                PlayerPrefs.SetString(PREF_LAST_SEND_RETAIN_DATE_TIME, DateTime.Now.ToBinary().ToString());
            }
        } else {
            PlayerPrefs.SetString(PREF_INSTALL_DATE_TIME, DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetString(PREF_LAST_SEND_RETAIN_DATE_TIME, DateTime.Now.ToBinary().ToString());
            UnityEngine.Analytics.Analytics.CustomEvent("Install");
        }
    }

    /// <summary>
    /// Empty on purpose: calling it makes the static constructor run at the caller's chosen moment.
    /// </summary>
    public static void Init() {
    }

    public static void CompleteTutorialEvent(int tutorialId) {
        // basicDataDict is a new dictionary per access, so keys added here stay out of other
        // events; Add would throw on a key that is already present.
        Dictionary<string, object> data = basicDataDict;
        data.Add("tutorial", "Tutorial " + tutorialId);
        UnityEngine.Analytics.Analytics.CustomEvent("Tutorial", data);
    }

    public static void BuySyringeEvent(int mutationId, int curCoins, int cost) {
        Dictionary<string, object> data = basicDataDict;
        // The id is sent as a string, not a number.
        data.Add("syringe", string.Empty + mutationId);
        data.Add("coins", curCoins);
        data.Add("cost", cost);
        UnityEngine.Analytics.Analytics.CustomEvent("BuySyringe", data);

        // Bought syringes count toward the milestone total.
        TotalOwnedSyringeEvent();
    }

    public static void BonusSyringeEvent(string source, int mutationId) {
        Dictionary<string, object> data = basicDataDict;
        data.Add("syringe", string.Empty + mutationId);
        data.Add("source", string.Empty + source);
        UnityEngine.Analytics.Analytics.CustomEvent("BonusSyringe", data);

        // Bonus syringes count toward the milestone total as well.
        TotalOwnedSyringeEvent();
    }

    /// <summary>
    /// Using a syringe does not change the milestone total.
    /// </summary>
    public static void UseSyringeEvent(int mutationId, int curCoins, int cost) {
        Dictionary<string, object> data = basicDataDict;
        data.Add("syringe", string.Empty + mutationId);
        data.Add("coins", curCoins);
        data.Add("cost", cost);
        UnityEngine.Analytics.Analytics.CustomEvent("UseSyringe", data);
    }

    public static void BonusLivesEvent(string source, int numLives) {
        Dictionary<string, object> data = basicDataDict;
        data.Add("source", source);
        UnityEngine.Analytics.Analytics.CustomEvent("BonusLives", data);
    }

    public static void UseLivesEvent(int numLives) {
        UnityEngine.Analytics.Analytics.CustomEvent("UseLives", basicDataDict);
    }

    public static void BuyEvolutionEvent(int curCoins, int cost) {
        Dictionary<string, object> data = basicDataDict;
        data.Add("coins", curCoins);
        data.Add("cost", cost);
        UnityEngine.Analytics.Analytics.CustomEvent("BuyEvolution", data);
    }

    public static void ShowAlbumShareEvent() {
        UnityEngine.Analytics.Analytics.CustomEvent("ShareAlbum", basicDataDict);
    }

    public static void BonusCoinsEvent(string source, int coins) {
        Dictionary<string, object> data = basicDataDict;
        data.Add("source", source);
        data.Add("coins", coins);
        UnityEngine.Analytics.Analytics.CustomEvent("RewardCoins", data);
    }

    public static void IAPCoins(int curCoins, int value) {
        Dictionary<string, object> data = basicDataDict;
        data.Add("coins", curCoins);
        data.Add("value", value);
        UnityEngine.Analytics.Analytics.CustomEvent("IAPCoins", data);
    }

    public static void IAPUnlimited() {
        UnityEngine.Analytics.Analytics.CustomEvent("IAPUnlimited", basicDataDict);
    }

    public static void IAPSpecial() {
        UnityEngine.Analytics.Analytics.CustomEvent("IAPSpecial", basicDataDict);
    }
    
    public static void IAPTransaction(string productId, decimal price, string currencyCode, string transactionId, string transactionSignature = "") {
        // Logs the fields joined by '|' before reporting the transaction.
        Debug.Log(productId + "|" + price + "|" + currencyCode + "|" + transactionId + "|" + transactionSignature);
        UnityEngine.Analytics.Analytics.Transaction(productId, price, currencyCode, transactionId, transactionSignature);
    }

    /// <summary>
    /// Key names are sent exactly as written, so renaming one changes the reported data.
    /// </summary>
    private static Dictionary<string, object> basicDataDict {
        get {
            Dictionary<string, object> data = new Dictionary<string, object>() {
              { "muatations", numMutations },
              { "syringes", numOwnedSyringes },
              { "lives", numLivesPlayed },
              { "distance", distance },
            };
            return data;
        }
    }

    private static int numMutations {
        get {
            return MutationManager.appliedMutationCount;
        }
    }

    private static int numOwnedSyringes {
        get {
            return SyringeManager.ownedSyringeCount;
        }
    }

    private static int numLivesPlayed {
        get {
            return 0;
        }
    }

    private static int distance {
        get {
            // Rounded to the nearest whole unit.
            return Mathf.RoundToInt(MyPet.distance);
        }
    }

    private static void TotalOwnedSyringeEvent() {
        // GetInt gives 0 when the key is absent, and the pre-increment stores 1 on the first
        // syringe. The totals are distinct, so at most one milestone matches.
        int numTotalSyringesBought = PlayerPrefs.GetInt(PREF_TOTAL_SYRINGES);
        PlayerPrefs.SetInt(PREF_TOTAL_SYRINGES, ++numTotalSyringesBought);
        foreach (int category in NUM_OWNED_SYRINGE_CATEGORIES) {
            if (category == numTotalSyringesBought) {
                UnityEngine.Analytics.Analytics.CustomEvent(PREF_TOTAL_SYRINGES + category, basicDataDict);
                break;
            }
        }
    }
}
