/*
 * Keeps the player's coin balance in the game save and the gem balance in memory, and lets other
 * code change them only through AddCoins and SpendCurrency. The static constructor loads coins
 * from GameSaveManager and subscribes to its server-save event, so a downloaded save replaces the
 * local balance. AddCoins and SpendCurrency store the coin balance through Write. Listeners learn
 * of changes through moneyUpdatedEvent, raised by OnMoneyUpdated. The class also derives a revive
 * price from MutationManager's counts and a wallet cap from PetData.walletLevel.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

/*===========================================================================================================
    Class   :   MoneyManager
    Purpose :   This class holds every information related to in game transaction
                This class also provide utility functions  for storing and retreivi.
                The static constructor compiling all the data as soon as application is running
===========================================================================================================*/
public static class MoneyManager {
    private const int DEFAULT_COINS = 0;
    private const int DEFAULT_GEMS = 0;
    private const string GS_COINS = "coins";
    private const string PREF_GEMS = "PetGems";

	static MoneyManager() {
		// A missing save key yields DEFAULT_COINS, so a fresh save starts at 0 coins.
		coins = GameSaveManager.GetInt(GS_COINS, DEFAULT_COINS);
		GameSaveManager.serverGameSaveDownloadedEvent += OnServerGameSaveDownloaded;
    }

    // The cloud's save merged after sign-in may hold other coins than those read above.
    static void OnServerGameSaveDownloaded() {
        // Reloads from the save that was just merged and then notifies listeners, so the displayed
        // balance follows the server value.
        coins = GameSaveManager.GetInt(GS_COINS, DEFAULT_COINS);
        OnMoneyUpdated();
    }
    
#region delegates
    public static event UnityEngine.Events.UnityAction moneyUpdatedEvent;
#endregion

#region properties
    public static int coins { get; private set; }

    /// <summary>
    /// Nothing in this class reads it from or writes it to the save, so it starts at 0 on each run.
    /// </summary>
    public static int gems { get; private set; }

    public static int reviveCost {
        get {
            int limbMutationCount = MutationManager.limbMutationCount;

            // Worked example: 2 limb mutations and a mutationCount of 5 give 2*25 = 50, then
            // 5-(2-1) = 4 regular mutations add 40, for 90. With 0 limbs and 3 mutations the
            // result is 0 + (3+1)*10 = 40.
            int totalCost = limbMutationCount * 25;

            int regularMutationCount = MutationManager.mutationCount - (limbMutationCount-1);
            
            totalCost += regularMutationCount * 10;

            return totalCost;
        }
    }

    public static int maxCoin {
        get {
            // Wallet levels 1 to 4 raise the cap. Level 0 and any other value fall to the 1000
            // default.
            switch(PetData.walletLevel) {
                case 1://Improved
                    return 5000;
                case 2://Better
                    return 20000;
                case 3://Better
                    return 100000;
                case 4://Better
                    return 1000000;
                default://Basic
                    return 1000;
            }
        }
    }
#endregion
#region methods
    public static void OnMoneyUpdated() {
        if( moneyUpdatedEvent != null ) {
            moneyUpdatedEvent();
        }
    }

    /*============================
   	 -- GAME DATA MULTIPLE PARAM
   	 -- Add poop to the wallet
   	 *===========================*/
    public static void AddCoins(int amount, bool fromPoop = false) {
        // Zero and negative amounts are rejected with a warning and leave the balance and the save
        // untouched.
        if( amount <= 0 ) {
            Debug.LogWarningFormat("MoneySystem:AddCoins - invalid amount={0}", amount);
            return;
        }

        // While GameEventManager.noMoney is set, earned coins are dropped without a warning and
        // without a save.
        if(GameEventManager.noMoney) {
            return;
        }

        MoneyManager.coins += amount;

	    // Coins from poop skip the event but are still saved below.
	    if(!fromPoop) {
		    OnMoneyUpdated();
	    }

        Write();
    }

    public static void DoCoinPopUp(Vector3 spawnPos) {
        // The coin is added before the popup is built, so the balance rises even if the prefab
        // fails to load or lacks a PopUpItem.
        AddCoins(1, true);
		var popUpGO = NGUITools.AddChild(UIPopUps.myGO, Resources.Load<GameObject>("Text/PoopUpUI"));
		if(popUpGO == null) {
			return;
		}

		var popUpItem = popUpGO.GetComponent<PopUpItem>();
		if( popUpItem == null ) {
			return;
		}

		// The cast to Vector2 drops the z coordinate of the spawn position.
		popUpItem.Init((Vector2)spawnPos);
	}

    public static bool CheckCost(Cost cost) {
        if(cost.currencyType == CurrencyType.Coin) {
            // The check is inclusive: a cost of 10 against exactly 10 coins passes. Any currency
            // other than Coin is checked against gems.
            return cost.value <= coins;
        } else {
            return cost.value <= gems;
        }
    }

    public static void SpendCurrency(Cost cost) {
        // An unaffordable spend returns without a message or an event, so callers that need
        // feedback must call CheckCost themselves.
        if(!CheckCost(cost))
            return;

        if(cost.currencyType == CurrencyType.Coin) {
            MoneyManager.coins -= (int)cost.value;
        } else {
            gems -= (int)cost.value;
        }

        // The save is written even when only gems were spent.
        Write();

        OnMoneyUpdated();
    }

   	static void Write() {
        GameSaveManager.SetInt(GS_COINS, coins);
   	}
#endregion
}
