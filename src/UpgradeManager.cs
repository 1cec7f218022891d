/*
 * Tracks one timed upgrade in static state. DoUpgrade pays for the pet's next level and sets a
 * completion time. A per-second tick saves progress to PlayerPrefs until that time passes, and
 * BoostUpgrade pays to finish at once. Completion raises the pet's level, fires
 * upgradeCompletedEvent and clears the saved keys.
 */
using System;
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{

		#region Private Constants
	private const string PREF_UPGRADE_TYPE	=	"UpgradeType";
	private const string PREF_UPGRADE_TIME	=	"UpgradeTime";
	
	#endregion
	
	#region Static Fields
	
	private static bool _checkUpgradeComplete;
	private static DateTime _upgradeCompleteTime;
	
	#endregion
	
	#region Static Events
	
	public static event UnityEngine.Events.UnityAction toggledEvent;
	public static event UnityEngine.Events.UnityAction<TimeSpan> upgradeCompleteTimeUpdatedEvent;
	public static event UnityEngine.Events.UnityAction upgradeStartedEvent;
	public static event UnityEngine.Events.UnityAction upgradeCompletedEvent;
	
	#endregion
	
	#region Properties


	public static UpgradeData currentUpgradeData
	{
		get; private set;
	}
	
	#endregion

	#region Event Handlers
	
	public static void OnToggle()
	{
		if(toggledEvent != null)
			toggledEvent();
	}
	#endregion


	#region Class Constructor

	/// <summary>
	/// Runs on the first use of any static member of this class. It subscribes the per-second tick,
	/// initialises the database before any lookup, and restores a pending upgrade.
	/// </summary>
	static UpgradeManager()
	{
		TimeManager.secondPassedEvent	+=	CheckUpgradeProgress;
		DatabaseManager.Init();
		
		if(PlayerPrefs.HasKey("UpgradeData"))
		{
			// A single combined key holds the type name and a binary time, separated by '|'. It is
			// read once and then deleted, after which only the separate keys are written.
			string[] split			=	StringUtils.GetStringArrayBy(PlayerPrefs.GetString("UpgradeData"), '|');
			
			UpgradeType upType		=	EnumUtils.Parse<UpgradeType>(split[0]);
			currentUpgradeData		=	UpgradeDatabase.GetUpgradeData(upType);
			// The completion check stays off when the saved type has no database entry.
			_checkUpgradeComplete	=	currentUpgradeData!=	null;
			
			_upgradeCompleteTime	=	DateTimeUtils.GetDataTimeFromBinaryString(split[1]);
			
			PlayerPrefs.DeleteKey("UpgradeData");
		}
		
		
		else if(PlayerPrefs.HasKey(PREF_UPGRADE_TYPE))
		{
			UpgradeType upType		=	(UpgradeType) PlayerPrefs.GetInt(PREF_UPGRADE_TYPE);
			currentUpgradeData		=	UpgradeDatabase.GetUpgradeData(upType);
			_checkUpgradeComplete	=	currentUpgradeData!=	null;
			
			_upgradeCompleteTime	=	DateTimeUtils.GetPlayerPrefs(PREF_UPGRADE_TIME);
		}
	}
	#endregion


	#region Public Methods
	
	public static void DoUpgrade(UpgradeData upgradeData)
	{
		UpgradeType upgradeType = upgradeData.upgradeType;
		
		int upgradeLevel	=	PetData.GetUpgradeLevel(upgradeType);
		
		Cost cost	=	upgradeData.UpgradeCost(upgradeLevel);
		
		if(!MoneyManager.CheckCost(cost))
		{
			UIMessageBox.DoShowNotEnoughMoney(cost);
			return;
		}
		
		// The completion time comes from UnbiasedTime plus the upgrade time of the level being
		// bought. Nothing is saved until the next tick calls Write.
		_upgradeCompleteTime =	UnbiasedTime.Instance.Now().AddSeconds(upgradeData.GetUpgradeTime(upgradeLevel));
		MoneyManager.SpendCurrency(cost);
		currentUpgradeData	=	upgradeData;
		_checkUpgradeComplete=	true;

		if(upgradeStartedEvent != null) upgradeStartedEvent();
	}
	
	public static void BoostUpgrade()
	{
		if(currentUpgradeData == null)
			return;
		
		Cost cost	=	currentUpgradeData.GetBoostCost();
				
		if(!MoneyManager.CheckCost(cost))
		{
			UIMessageBox.DoShowNotEnoughMoney(cost);
			return;
		}

		MoneyManager.SpendCurrency(cost);
		
		// Paying the boost cost skips the remaining time entirely.
		CompleteUpgrade();
	}	
	#endregion


	
    #region Private Methods

	private static void CheckUpgradeProgress()
	{
		if(!_checkUpgradeComplete) 
			return;
		// This is the time remaining; zero or a negative value means the upgrade is finished.
		TimeSpan timeSpan		= _upgradeCompleteTime - UnbiasedTime.Instance.Now();

		// once the upgrade is done
		if(timeSpan.TotalSeconds <= 0)
		{
			CompleteUpgrade();
        }
        else
        {
			if(upgradeCompleteTimeUpdatedEvent != null) upgradeCompleteTimeUpdatedEvent(timeSpan);
			// Progress is saved on every tick while the upgrade is pending.
			Write();
        }

	}
	
	
	private static void CompleteUpgrade()
	{
		PetData.Upgrade(currentUpgradeData.upgradeType);
		
		// The event fires before the state is cleared, so listeners can still read
		// currentUpgradeData.
		if(upgradeCompletedEvent != null) upgradeCompletedEvent();
		
		_checkUpgradeComplete		=	false;
		currentUpgradeData			=	null;
		
		PlayerPrefs.DeleteKey(PREF_UPGRADE_TYPE);
		PlayerPrefs.DeleteKey(PREF_UPGRADE_TIME);
	}
	
	#endregion


	#region Private Functions



	private static void Write()
	{
		// The enum is stored as its integer value, which matches the cast the constructor uses
		// when reading it back.
		PlayerPrefs.SetInt(PREF_UPGRADE_TYPE, (int) currentUpgradeData.upgradeType);
		
		DateTimeUtils.SetPlayerPrefs(PREF_UPGRADE_TIME, _upgradeCompleteTime);
	}
	#endregion
}
