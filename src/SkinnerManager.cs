using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The skinner box: unlocked when the tutorial ends, then it counts down on the unbiased clock
/// until it can be opened (SkinnerBox.DropBox), and starts over after each box. A bought boost
/// shortens the count to BOOSTED_SKINNER_COUNTER for DEFAULT_BOOSTER_COUNTER seconds, and the box
/// opens by itself. Everything is kept in PlayerPrefs.
/// </summary>
public static class SkinnerManager
{
	private const string PREF_SKINNER_UNLOCKED = "SkinnerUnlocked";
	private const string PREF_NEXT_BOX_TIME = "SkinnerNextBoxTime";
	private const string PREF_BOX_COUNT = "SkinnerBoxCount";
	private const string PREF_BOOST_END_TIME = "SkinnerBoostEndTime";

	/// <summary>
	/// Weights of the random prizes, in the order of RANDOM_PRIZES; they add up to 100.
	/// </summary>
	private static readonly SkinnerPrize[] RANDOM_PRIZES = {
		SkinnerPrize.Coin1, SkinnerPrize.Coin2, SkinnerPrize.SyringeCommon, SkinnerPrize.SyringeUncommon,
		SkinnerPrize.SyringeRare, SkinnerPrize.Life, SkinnerPrize.Limb, SkinnerPrize.Empty
	};
	private static readonly int[] RANDOM_PRIZE_WEIGHTS = { 35, 20, 15, 6, 2, 2, 1, 19 };

	static SkinnerManager()
	{
		TimeManager.secondPassedEvent += CheckSkinner;
		TutorialManager.tutorialCompletedEvent += CheckUnlockSkinner;

		// Tutorials finished on another device (cloud save) unlock the box here too.
		if (!isSkinnerUnlocked && TutorialManager.areAllTutorialsCompleted)
			UnlockSkinner();
	}

	#region Events
	public static event UnityAction boxUnlockedEvent;
	public static event UnityAction<int> counterUpdatedEvent;
	public static event UnityAction<bool> lockToggledEvent;
	public static event UnityAction<TimeSpan> boostStartedEvent;
	public static event UnityAction<TimeSpan> boostUpdatedEvent;
	public static event UnityAction boostEndedEvent;
	#endregion

	#region Properties
	public static bool isSkinnerUnlocked
	{
		get { return PlayerPrefs.GetInt(PREF_SKINNER_UNLOCKED, 0) > 0; }
		private set { PlayerPrefs.SetInt(PREF_SKINNER_UNLOCKED, value ? 1 : 0); }
	}

	public static bool boostedSkinner
	{
		get { return UnbiasedTime.Instance.Now() < boostEndTime; }
	}

	/// <summary>
	/// The prize of the last box drawn by GenerateSkinnerPrize.
	/// </summary>
	public static SkinnerPrize skinnerPrize { get; private set; }

	/// <summary>
	/// Boxes drawn so far.
	/// </summary>
	private static int boxCount
	{
		get { return PlayerPrefs.GetInt(PREF_BOX_COUNT, 0); }
		set { PlayerPrefs.SetInt(PREF_BOX_COUNT, value); }
	}

	/// <summary>
	/// Seconds from one box to the next: boosted, faster for the 1st to 5th box drawn, else the
	/// default.
	/// </summary>
	private static int counterSeconds
	{
		get
		{
			if (boostedSkinner)
				return Constants.BOOSTED_SKINNER_COUNTER;

			int count = boxCount;
			if (count >= 1 && count <= 5)
				return Constants.FASTER_SKINNER_COUNTER;

			return Constants.DEFAULT_SKINNER_COUNTER;
		}
	}

	private static DateTime nextBoxTime
	{
		get { return DateTimeUtils.GetPlayerPrefs(PREF_NEXT_BOX_TIME, UnbiasedTime.Instance.Now()); }
		set { DateTimeUtils.SetPlayerPrefs(PREF_NEXT_BOX_TIME, value); }
	}

	/// <summary>
	/// Saved while a boost is on; deleted once its end has been announced.
	/// </summary>
	private static DateTime boostEndTime
	{
		get { return DateTimeUtils.GetPlayerPrefs(PREF_BOOST_END_TIME, new DateTime()); }
		set { DateTimeUtils.SetPlayerPrefs(PREF_BOOST_END_TIME, value); }
	}

	private static TimeSpan boostRemaining
	{
		get { return boostEndTime - UnbiasedTime.Instance.Now(); }
	}
	#endregion

	#region Unlock
	public static void UnlockSkinner()
	{
		if (!isSkinnerUnlocked)
		{
			isSkinnerUnlocked = true;
			ResetSkinnerTime();
		}

		if (boxUnlockedEvent != null)
			boxUnlockedEvent();
	}

	private static void CheckUnlockSkinner(TutorialType tutorialType)
	{
		if (tutorialType == TutorialType.End)
			UnlockSkinner();
	}
	#endregion

	#region Box
	/// <summary>
	/// Draws the next box's prize: the first two boxes hold the tutorial prizes, the rest a weighted
	/// random one.
	/// </summary>
	public static void GenerateSkinnerPrize()
	{
		int count = boxCount;
		if (count == 0)
		{
			skinnerPrize = SkinnerPrize.Tutorial1;
		}
		else if (count == 1)
		{
			skinnerPrize = SkinnerPrize.Tutorial2;
		}
		else
		{
			int roll = UnityEngine.Random.Range(0, 100);
			skinnerPrize = SkinnerPrize.Empty;
			for (int i = 0; i < RANDOM_PRIZES.Length; i++)
			{
				if (roll < RANDOM_PRIZE_WEIGHTS[i])
				{
					skinnerPrize = RANDOM_PRIZES[i];
					break;
				}
				roll -= RANDOM_PRIZE_WEIGHTS[i];
			}
		}

		boxCount = count + 1;
	}

	/// <summary>
	/// Starts the count to the next box from now (after a box is opened, or for a new pet).
	/// </summary>
	public static void ResetSkinnerTime()
	{
		nextBoxTime = UnbiasedTime.Instance.Now().AddSeconds(counterSeconds);

		if (lockToggledEvent != null)
			lockToggledEvent(true);
	}

	/// <summary>
	/// Each second: the boost, then the count; once it reaches 0 the box is told open every second
	/// (so a button shown later learns it too).
	/// </summary>
	private static void CheckSkinner()
	{
		CheckBoost();

		if (!isSkinnerUnlocked)
			return;

		int counter = (int)Math.Ceiling(TimeManager.CompareSeconds(nextBoxTime, UnbiasedTime.Instance.Now()));
		if (counter > 0)
		{
			if (counterUpdatedEvent != null)
				counterUpdatedEvent(counter);
		}
		else
		{
			if (lockToggledEvent != null)
				lockToggledEvent(false);
		}
	}
	#endregion

	#region Boost
	/// <summary>
	/// PurchaseType.BoostedSkinner: DEFAULT_BOOSTER_COUNTER more seconds of boost, and the box
	/// comes within BOOSTED_SKINNER_COUNTER seconds.
	/// </summary>
	public static void BoostSkinner()
	{
		DateTime now = UnbiasedTime.Instance.Now();
		DateTime boostStartTime = boostedSkinner ? boostEndTime : now;
		boostEndTime = boostStartTime.AddSeconds(Constants.DEFAULT_BOOSTER_COUNTER);

		if (TimeManager.CompareSeconds(nextBoxTime, now) > Constants.BOOSTED_SKINNER_COUNTER)
			nextBoxTime = now.AddSeconds(Constants.BOOSTED_SKINNER_COUNTER);

		FireBoostStartedEvent();
	}

	public static void FireBoostStartedEvent()
	{
		if (!boostedSkinner)
			return;

		if (boostStartedEvent != null)
			boostStartedEvent(boostRemaining);
	}

	private static void CheckBoost()
	{
		if (!PlayerPrefs.HasKey(PREF_BOOST_END_TIME))
			return;

		if (boostedSkinner)
		{
			if (boostUpdatedEvent != null)
				boostUpdatedEvent(boostRemaining);
			return;
		}

		PlayerPrefs.DeleteKey(PREF_BOOST_END_TIME);
		if (boostEndedEvent != null)
			boostEndedEvent();
	}
	#endregion
}
