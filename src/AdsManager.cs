/*
 * Chooses and drives ad networks for a Unity game: Chartboost or Unity Ads for rewarded video, and
 * Admob or Chartboost for interstitials. Awake registers the component as the static instance that
 * the static methods use, loads the saved remove-ads flag and hooks Chartboost events. Start
 * fetches per-network ratios from the server, picks one video platform and one interstitial
 * platform at random by those weights, then caches ads. Showing a rewarded video saves the
 * StateManager state and stores the caller's callbacks in static fields; whichever result handler
 * fires later restores that state and calls one of them. When the current video network is not
 * ready but the other is, the platform steps to the next one and is loaded.
 */
using UnityEngine;

// 3rd params
using UnityEngine.Advertisements;
using Prime31;

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class AdsManager : MonoBehaviour
{

	#region Settings

	[Header("Ads Control")]
	public bool isEnabled = true; // main toggler
	public bool isBannerAdEnabled = false;
	public bool isInterstitialAdEnabled = true;	// if true, ad manager will cache(load) interstitial ad once ads are initialized and ready to show.
	public float interstitialAdDelay = 1f;	// delay in second before Ad-manager actually start to show interstitial ad, sometimes is useful to have this delay to give ad time to finish preparing.
	/// <summary>
	/// Compared against Time.time in ShowInterstitialAd; with 45, a call at 130s after one recorded
	/// at 100s is dropped, since 30 &lt; 45.
	/// </summary>
	public int interstitialAdDurationGap = 45; // interstitial ads won't show until this amount of seconds passed, prevent showing ad too often
	public bool isVideoAdEnabled = true;

	[Header("IDs")]
	public string unityAdZoneId = "rewardedVideo";

	// iOS
	public string admobBannerAdIdIOS = "YOUR_ADMOB_BANNER_AD_ID_IOS";
	public string admobInterstitialAdIdIOS = "YOUR_ADMOB_INTERSTITIAL_AD_ID_IOS";
	public string chartboostAppIdIOS = "YOUR_CHARTBOOST_APP_ID_IOS";
	public string chartboostAppSignatureIOS = "YOUR_CHARTBOOST_APP_SIGNATURE_IOS";
	public string unityAdsIdIOS = "YOUR_UNITY_ADS_ID_IOS";

	// Android
	public string admobBannerAdIdAndroid = "YOUR_ADMOB_BANNER_AD_ID_ANDROID";
	public string admobInterstitialAdIdAndroid = "YOUR_ADMOB_INTERSTITIAL_AD_ID_ANDROID";
	public string chartboostAppIdAndroid = "YOUR_CHARTBOOST_APP_ID_ANDROID";
	public string chartboostAppSignatureAndroid = "YOUR_CHARTBOOST_APP_SIGNATURE_ANDROID";
	public string unityAdsIdAndroid = "YOUR_UNITY_ADS_ID_ANDROID";

	public bool debugMode = false;
	public bool unityAdTestMode = false;
	#endregion


	#region Singleton:AdsManager

	/// <summary>
	/// Assigned in Awake; most static methods dereference it directly, so they need Awake to have
	/// run first, and only isRewardedVideoAvailable checks it for null.
	/// </summary>
	private static AdsManager _instance;

	#endregion Singleton:AdsManager

	#region Public Properties

	// remove ads runtime toggler. 
	public static bool removedAd { get; private set; }

	// flag to indicate the very first interstitial ad state.
	public static bool isFirstInterstitialAdShown { get; private set; }

	// flag indicate whether interstitial ad is open.
	public static bool isInterstitialAdOn { get; private set; }

	// ad platform related
	private static VideoAdPlatform _curVideoAdPlatform = VideoAdPlatform.Chartboost; // the current video ad platform we are using
	/// <summary>
	/// These defaults stay in effect when the ratio request fails; OnGetAdsRatioComplete replaces
	/// both.
	/// </summary>
	private static InterstitialAdPlatform _curInterstitialAdPlatform = InterstitialAdPlatform.Admob; // the current interstitial ad platform we are using

	/// <summary>
	/// Save key that Awake reads and RemoveAds writes.
	/// </summary>
	private const string GAMESAVE_REMOVED_AD = "removedAd";

	public static event UnityAction removedAdEvent;

	#endregion Public Properties

	#region Awake Function

	private static bool  _isBannerAdShown = false;
	/// <summary>
	/// Zero means nothing has been recorded yet, which ShowInterstitialAd treats as no gap to wait
	/// out.
	/// </summary>
	private static float _lastInterstitialAdShownTime = 0;  // record last ad interstitial time

	/// <summary>
	/// Base gate for every ad type: the inspector toggle is on and ads are not removed; the three
	/// properties below each add their own per-type toggle to it.
	/// </summary>
	private bool _canShowAd
	{
		get { return isEnabled && !removedAd; }
	}

	private bool _canShowBannerAd
	{
		get { return _canShowAd && isBannerAdEnabled; }
	}

	private bool _canShowInterstitialAd
	{
		get { return _canShowAd && isInterstitialAdEnabled; }
	}

	private bool _canShowVideoAd
	{
		get { return _canShowAd && isVideoAdEnabled; }
	}

	void Awake() 
	{
        _instance = this;

		// The saved remove-ads flag is read only when banner or interstitial ads are enabled; with
		// both off it is forced to false.
		if (isBannerAdEnabled || isInterstitialAdEnabled)
		{
			removedAd = GameSaveManager.GetBool(GAMESAVE_REMOVED_AD, false, true);
		}
		else
		{
			removedAd = false;
		}

		// Init Chartboost mediation if remove ads is not activated
		if (!removedAd)
		{
			// Chartboost is initialised only when ads are not removed, but the handlers below are
			// hooked either way.
			Chartboost.init(chartboostAppIdAndroid, chartboostAppSignatureAndroid, chartboostAppIdIOS, chartboostAppSignatureIOS, true);
		}

		// Results for both rewarded video and interstitials come back through these static
		// handlers.
		Chartboost.didFinishInterstitialEvent += OnChartboostInterstitialCompleted;
		Chartboost.didFailToLoadRewardedVideoEvent += OnChartboostRewardedVideoFailed;
		Chartboost.didFinishRewardedVideoEvent     += OnCharboostRewardedVideoFinished;
		Chartboost.didCompleteRewardedVideoEvent   += OnChartboostVideoAdsCompleted;
	}

	#endregion Awake Function

	#region Start functions and GetAdsRatio

	private void Start()
	{
		// Both callbacks end in CacheAds, so caching happens whether or not the server answers; on
		// failure the static default platforms are kept.
		ServerManager.Get("ads/ratios", OnGetAdsRatioComplete, OnGetAdsRatioFail);
	}

	private void OnGetAdsRatioComplete(Hashtable[] htArray)
	{
		// Weights used for any network missing from the reply; entries without both name and
		// ratio, or with unknown names, are ignored.
		int admobNumber = 90;
		int chartboostNumber = 9;
		int unityAdsNumber = 1;

		for (int i = 0; i < htArray.Length; ++i)
		{
			var ht = htArray[i];
			if (ht.ContainsKey("name") && ht.ContainsKey("ratio"))
			{

				// Concatenating with an empty string turns the value into text, and turns a null
				// value into an empty string instead of throwing.
				string strAdPlatform = string.Empty + ht["name"];
				switch (strAdPlatform)
				{
					case "admob":
						admobNumber = DatabaseUtils.GetInt(string.Empty + ht["ratio"], 0);
						break;
					case "chartboost":
						chartboostNumber = DatabaseUtils.GetInt(string.Empty + ht["ratio"], 0);
						break;
					case "unityads":
						unityAdsNumber = DatabaseUtils.GetInt(string.Empty + ht["ratio"], 0);
						break;
				}
			}
		}

		// Unity Ads share of the video weight; the defaults give 1 / (1 + 9) = 0.1, so Unity Ads
		// is picked about one time in ten and Chartboost otherwise. If both weights are 0 the
		// division gives NaN, the comparison is false, and Chartboost is picked.
		float videoAdRatio = unityAdsNumber * 1f / (unityAdsNumber + chartboostNumber);
		_curVideoAdPlatform = UnityEngine.Random.value <= videoAdRatio ? VideoAdPlatform.UnityAd : VideoAdPlatform.Chartboost;

		// Chartboost share of the interstitial weight; the defaults give 9 / (9 + 90) ≈ 0.09, so
		// Admob is picked about 91% of the time.
		float interstitialAdRatio = chartboostNumber * 1f / (chartboostNumber + admobNumber);
		_curInterstitialAdPlatform = UnityEngine.Random.value <= interstitialAdRatio ? InterstitialAdPlatform.Chartboost : InterstitialAdPlatform.Admob;

		if (debugMode)
		{
			Debug.Log(string.Format("AdsManager:OnGetAdsRatioComplete - _curVideoAdPlatform={0}, _curInterstitialAdPlatform={1}", _curVideoAdPlatform, _curInterstitialAdPlatform));
		}

		// Caching runs after the platforms are chosen, so the chosen networks are the ones loaded.
		CacheAds();
	}

	private void OnGetAdsRatioFail(string s)
	{
		Debug.LogError("AdsManager:OnGetAdsRatioFailed - " + s);
		CacheAds();
	}

	private void CacheAds()
	{
		InitRewardedVideoAds(); 

        // Fills the cache that ShowMoreGames checks before it falls back to the store page.
        Chartboost.cacheMoreApps("None");

	    // now request interstitial ad from Admob or Chartboost
        if (_canShowInterstitialAd)
        {
            RequestInterstitialAd();
        }
	}


	#endregion start function BrowseForAds


	#region Rewarded Video Ads

	/// <summary>
	/// Loads the current video platform: Unity Ads is initialised with unityAdsIdAndroid and the
	/// test-mode flag, and Chartboost caches a rewarded video. It does nothing when video ads are
	/// gated off.
	/// </summary>
	private static void InitRewardedVideoAds()
	{
		if (!_instance._canShowVideoAd)
		{
			return;
		}

		if (_instance.debugMode)
		{
			Debug.Log(string.Format("AdsManager:InitRewardedVideoAds - _curVideoAdPlatform={0}", _curVideoAdPlatform));
		}

        switch (_curVideoAdPlatform)
        {
            case VideoAdPlatform.UnityAd:
                if (Advertisement.isSupported)
                {
    			    // Video Ads Initialization
    			    Advertisement.Initialize(_instance.unityAdsIdAndroid, _instance.unityAdTestMode);
    			}
                else
                {
                    Debug.LogWarning("AdsManager:InitRewardedVideoAds - UnityAd is not supported");
                }
			    break;

		    case VideoAdPlatform.Chartboost:
			    Prime31.Chartboost.cacheRewardedVideo("None");
			    break;
        }
	}

	private static void SwitchVideoAdPlatform()
	{
		// Steps to the next enum value and wraps to UnityAd at _LastDoNotUse, so it must stay the last
		// member.
		int nextVideoAdPlatform = (int) _curVideoAdPlatform + 1;
		if (nextVideoAdPlatform >= (int)VideoAdPlatform._LastDoNotUse)
		{
			nextVideoAdPlatform = (int)VideoAdPlatform.UnityAd;
		}

		_curVideoAdPlatform = (VideoAdPlatform) nextVideoAdPlatform;
		// Loads the new platform right away so it can be ready for the next show request.
		InitRewardedVideoAds();
	}

	// return whether the video ad is really available.
	public static bool isRewardedVideoAvailable
	{
		get
		{
			if (_instance == null)
			{
				return false;
			}

			if (_instance.debugMode)
			{
				Debug.Log(string.Format("AdsManager:isRewardedVideoAvailable - Advertisement.IsReady={0}. Chartboost.hasCachedRewardedVideo={1}", Advertisement.IsReady(_instance.unityAdZoneId), Chartboost.hasCachedRewardedVideo("None")));
			}
			// True when either network has a video ready, not only the current platform; the Unity
			// Ads check uses unityAdZoneId.
			return _instance._canShowVideoAd && (Advertisement.IsReady(_instance.unityAdZoneId) || Chartboost.hasCachedRewardedVideo("None"));
		}
	}

	/// <summary>
	/// The callbacks go into static fields, replacing those from any earlier call, so only the
	/// latest caller is answered. The early return when video ads are gated off calls neither
	/// callback.
	/// </summary>
	public static void ShowRewardedVideoAd(UnityAction onComplete, UnityAction onCancel = null)
	{
		if (!_instance._canShowVideoAd)
		{
			return;
		}
        onCompleteRewardedVideoAction = onComplete;
        onCancelRewardedVideoAction   = onCancel;
		// Reset so OnCharboostRewardedVideoFinished can tell a completed Chartboost view from an
		// abandoned one.
		_isRewardedVideoComplete      = false;
		// The state is saved first, so reward or cancel can restore it.
		_prevState = StateManager.curState;

		// Both networks are checked, not only the current one, to choose between cancelling,
		// switching and showing.
		bool isUnityAdReady = Advertisement.IsReady(_instance.unityAdZoneId);
		bool isChartBoostReady = Chartboost.hasCachedRewardedVideo("None");

		// With neither network ready, the cancel callback fires at once.
		if (!isUnityAdReady && !isChartBoostReady)
		{
			Debug.Log("AdsManager:ShowRewardVideoAd - None of video ads platform is available, cancel show video ad.");
			DoVideoCancelled();
			return;
		}

		bool curVideoAdPlatformNotReady = false;

        switch (_curVideoAdPlatform)
		{
			case VideoAdPlatform.UnityAd:
			    if (!isUnityAdReady)
			    {
			        curVideoAdPlatformNotReady = true;
			    }
			    else
			    {
			        ShowOptions showOptions = new ShowOptions();
			        showOptions.resultCallback = _instance.OnUnityAdsRewardedVideoFinished;
			        
			        Advertisement.Show(_instance.unityAdZoneId, showOptions);
			        if (_instance.debugMode)
			        {
					    Debug.Log("AdsManager:ShowRewardVideoAd - shown Unity reward video");
                    }
			    }
				break;

			case VideoAdPlatform.Chartboost:
			    if (!isChartBoostReady)
			    {
			        curVideoAdPlatformNotReady = true;
			    }
			    else
			    {
    				Prime31.Chartboost.showRewardedVideo("None");
    				if (_instance.debugMode)
    				{
    				    Debug.Log("AdsManager:ShowRewardVideoAd - shown Chartboost reward video");
                    }
                }
				break;
		}
		if (_instance.debugMode)
	    {
		    Debug.Log(string.Format("AdsManager:ShowRewardVideoAd - curVideoAdPlatformNotReady={0}", curVideoAdPlatformNotReady));
        }

		// If the current network lacks a video but the other has one, the platform is switched and
		// loaded, and this request is cancelled so the caller may retry. Otherwise the game enters
		// State.VideoAd until a result handler restores _prevState.
		if (curVideoAdPlatformNotReady)
		{
			SwitchVideoAdPlatform();
			DoVideoCancelled();
		}
		else
		{
			StateManager.Set(State.VideoAd);
		}
	}

	/// <summary>
	/// Only Finished grants the reward; Skipped and Failed both fall through to the cancel path.
	/// </summary>
	private void OnUnityAdsRewardedVideoFinished(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				if (debugMode)
				{
					Debug.Log("AdsManager:OnUnityAdsRewardedVideoFinished - Video completed!");
				}
				DoVideoReward();
				return;

			case ShowResult.Skipped:
				if (debugMode)
				{
					Debug.Log("AdsManager:OnUnityAdsRewardedVideoFinished - Video is skipped!");
				}
				break;

			case ShowResult.Failed:
				if (debugMode)
				{
					Debug.Log("AdsManager:OnUnityAdsRewardedVideoFinished - Video failed to load!");
				}
				break;
		}
		DoVideoCancelled();
	}

	/// <summary>
	/// A Chartboost load failure counts as a cancel and restores the saved state.
	/// </summary>
	private static void OnChartboostRewardedVideoFailed(string location, string error)
	{
		if (_instance.debugMode)
		{
			Debug.Log(string.Format("AdsManager:OnChartboostRewardedVideoFailed({0},{1})", location, error));
		}
		DoVideoCancelled();
	}

	/// <summary>
	/// Relies on didCompleteRewardedVideoEvent arriving first. When that handler has set
	/// _isRewardedVideoComplete, the reward was already given and this returns; a finish without
	/// completion is treated as a cancel.
	/// </summary>
	private static void OnCharboostRewardedVideoFinished(string location, string reason)
	{
		if (_instance.debugMode)
		{
			Debug.Log(string.Format("AdsManager:OnCharBoostRewardedVideoFinished({0},{1})", location, reason));
		}

		if (_isRewardedVideoComplete)
		{
			return;
		}

		Debug.Log("AdsManager:OnCharBoostRewardedVideoFinished - Something wrong with the reward video, canceling it instead.");
		DoVideoCancelled();
	}

	private static void OnChartboostVideoAdsCompleted(int amount)
	{
		if (_instance.debugMode)
		{
			Debug.Log("AdsManager:ChartBoostReward - Video completed!");
		}
		// Set before rewarding so the finish event that follows does not also cancel.
		_isRewardedVideoComplete = true;
		DoVideoReward();
	}

	// restore the previous state and invoke the completion callback.
	static void DoVideoReward()
	{
		StateManager.Set(_prevState);
		if (onCompleteRewardedVideoAction != null)
		{
			onCompleteRewardedVideoAction();
		}
	}

	// restore the previous state and invoke the cancel callback.
	private static void DoVideoCancelled()
	{
		StateManager.Set(_prevState);
		if (onCancelRewardedVideoAction != null)
		{
			onCancelRewardedVideoAction();
		}
	}

	/// <summary>
	/// Static, so only one pending video request is tracked at a time; each ShowRewardedVideoAd
	/// call overwrites them.
	/// </summary>
	private static UnityAction onCompleteRewardedVideoAction;
	private static UnityAction onCancelRewardedVideoAction;
	private static bool _isRewardedVideoComplete = false;
	/// <summary>
	/// State to return to after the video, read by both DoVideoReward and DoVideoCancelled.
	/// </summary>
	private static State _prevState;


	#endregion rewarded video ad

	#region Banner Ad


	public static void ToggleBannerAd(bool isShown = true)
	{
	}

	#endregion Banner Ad

	#region Interstitial Ad

	private static void SwitchInterstitialAdPlatform()
	{
		// Same wrap as for video: _LastDoNotUse must stay last and Admob first.
		int nextInterstitialAdPlatform = (int) _curInterstitialAdPlatform + 1;
        if (nextInterstitialAdPlatform >= (int) InterstitialAdPlatform._LastDoNotUse)
		{
			nextInterstitialAdPlatform = (int) InterstitialAdPlatform.Admob;
		}
		_curInterstitialAdPlatform = (InterstitialAdPlatform) nextInterstitialAdPlatform;
		RequestInterstitialAd();
	}

	/// <summary>
	/// Pre-loads an interstitial on the current platform; the Chartboost case caches one, and the
	/// Admob case makes no call here.
	/// </summary>
	private static void RequestInterstitialAd()
	{
		if (!_instance._canShowInterstitialAd)
		{
			return;
		}

		if (_instance.debugMode)
		{
			Debug.Log(string.Format("AdsManager:RequestInterstitialAd - _curInterstitialAdPlatform={0}", _curInterstitialAdPlatform));
		}

		switch (_curInterstitialAdPlatform)
		{
			case InterstitialAdPlatform.Admob:
				break;
			case InterstitialAdPlatform.Chartboost:
				Prime31.Chartboost.cacheInterstitial("None");
				break;
		}
	}

	public static void ShowInterstitialAd()
	{
		if (!_instance._canShowInterstitialAd)
		{
			return;
		}

		// The gap runs from the last call that passed this check, not from the last ad actually
		// shown, because the time is stored before readiness is tested.
		if (_lastInterstitialAdShownTime != 0 && Time.time - _lastInterstitialAdShownTime < _instance.interstitialAdDurationGap)
		{
			return;
		}
		_lastInterstitialAdShownTime = Time.time;	

		if (_instance.debugMode)
		{
			Debug.Log("AdsManager:ShowInterstitialAd()");
		}

		bool isAdmobReady = false;
		bool isChartboostReady = Prime31.Chartboost.hasCachedInterstitial("None");

		// With Admob readiness held at false above, only a cached Chartboost interstitial gets
		// past this check.
		if (!isAdmobReady && !isChartboostReady)
		{
			Debug.LogWarning("AdsManager:ShowInterstitialAd - Interstitial platforms not ready.");
			return;
		}

		bool curInterstitialAdPlatformNotReady = false;
		switch (_curInterstitialAdPlatform)
		{
			case InterstitialAdPlatform.Admob:
				if (!isAdmobReady)
				{

					return;
				}
				break;
			case InterstitialAdPlatform.Chartboost:
				if (!isChartboostReady)
				{
					curInterstitialAdPlatformNotReady = true;
				}
				break;
		}

		if (curInterstitialAdPlatformNotReady)
		{
			Debug.Log("AdsManager:ShowInterstitialAd - Current ad platform " + _curInterstitialAdPlatform + " not ready, switch now");
			SwitchInterstitialAdPlatform();
		}
		else
		{

			// Both flags are set before the delayed show; isInterstitialAdOn is cleared only by
			// the Chartboost finish handler below.
			isInterstitialAdOn = true;
			isFirstInterstitialAdShown = true;		// set AdsManager:isFirstInterstitialAdShown flage
			_instance.StartCoroutine(_instance.ShowInterstitialAdCoroutine());	// use coroutine to delay opening ad


		}

	}

	// wait for the configured delay, then show the interstitial ad.
	private IEnumerator ShowInterstitialAdCoroutine()
	{
		// WaitForSeconds counts scaled game time, so the delay stretches or shrinks with
		// Time.timeScale.
		yield return new WaitForSeconds(interstitialAdDelay);

		switch (_curInterstitialAdPlatform)
		{
			case InterstitialAdPlatform.Admob:
				RequestInterstitialAd();
				break;
			case InterstitialAdPlatform.Chartboost:
				Prime31.Chartboost.showInterstitial ("None");
				break;
		}

		if (debugMode)
		{
			Debug.Log("AdsManager:ShowInterstitialAdCoroutine - Interstitial Ad should be showing now!");
		}
	}

	/// <summary>
	/// Clears isInterstitialAdOn when Chartboost closes an interstitial; location and reason feed
	/// only the debug log.
	/// </summary>
	private static void OnChartboostInterstitialCompleted(string location, string reason)
	{
		if (_instance.debugMode)
		{
			Debug.Log(string.Format("AdsManager:OnFinishInterstitial({0},{1})", location, reason));
		}
		isInterstitialAdOn = false;
	}
	#endregion Interstitial Ad

	// show the Chartboost more apps page if cached, otherwise open the studio page in the store.
	public static void ShowMoreGames()
	{
        // Uses the more-apps page cached by CacheAds when it is present; otherwise it opens the
        // store page.
        if (Prime31.Chartboost.hasCachedMoreApps("None"))
        {
		    Prime31.Chartboost.showMoreApps ("None");
        }
        else
        {
            Application.OpenURL(STORE_STUDIO_URL);
        }
	}

	private const string STORE_STUDIO_URL = "https://play.google.com/store/apps/developer?id=Sweaty+Chair+Studio";

	// remove both banner and interstitial ads at runtime or whenever we want. 
	public static void RemoveAds() 
	{
		if (_instance.debugMode)
		{
			Debug.Log("AdsManager:RemoveAds()");
		}
		ToggleBannerAd(false);
		// Makes _canShowAd false, which gates every ad type for the rest of the session.
		removedAd = true;

		// record the removedAd state in game save
		GameSaveManager.SetBool(GAMESAVE_REMOVED_AD, true, true, SyncBehaviour.ForceSync);
	}

}
