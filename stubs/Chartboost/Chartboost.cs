// Stand-in for the Prime31 Chartboost plug-in (Chartboost ads): every ad is cached and ready (unless a test says not); showing one plays it for
// a few seconds of simulated unscaled time and then raises the plug-in's events.
using System;
using System.Collections;
using UnityEngine;

namespace Prime31
{
	public class Chartboost
	{
		private const float AD_SECONDS = 5f;
		private const int REWARD_AMOUNT = 1;

		private static bool _hasRewardedVideoForTest = true;

		/// <summary>
		/// Only a test calls this; until it does, a rewarded video is always cached.
		/// </summary>
		public static void SetRewardedVideoCachedForTest(bool cached)
		{
			_hasRewardedVideoForTest = cached;
		}

		public static event Action<string, string> didFinishInterstitialEvent;
		public static event Action<string, string> didFailToLoadRewardedVideoEvent;
		public static event Action<string, string> didFinishRewardedVideoEvent;
		public static event Action<int> didCompleteRewardedVideoEvent;

		public static void init(string appIdAndroid, string appSignatureAndroid, string appIdIOS, string appSignatureIOS, bool shouldRequestInterstitialsInFirstSession)
		{
			Debug.Log("Chartboost:init - appId=" + appIdAndroid);
		}

		public static void cacheInterstitial(string location)
		{
		}

		public static void cacheMoreApps(string location)
		{
		}

		public static void cacheRewardedVideo(string location)
		{
		}

		public static bool hasCachedInterstitial(string location)
		{
			return true;
		}

		public static bool hasCachedMoreApps(string location)
		{
			return true;
		}

		public static bool hasCachedRewardedVideo(string location)
		{
			return _hasRewardedVideoForTest;
		}

		public static void showInterstitial(string location)
		{
			Console.WriteLine("Chartboost: showing interstitial at " + location);
			PluginRunner.Run(PlayCoroutine(location, false));
		}

		public static void showRewardedVideo(string location)
		{
			Console.WriteLine("Chartboost: playing rewarded video at " + location);
			PluginRunner.Run(PlayCoroutine(location, true));
		}

		public static void showMoreApps(string location)
		{
			Console.WriteLine("Chartboost: showing more apps at " + location);
		}

		private static IEnumerator PlayCoroutine(string location, bool isRewardedVideo)
		{
			yield return PluginRunner.WaitUnscaled(AD_SECONDS);

			if (isRewardedVideo)
			{
				Console.WriteLine("Chartboost: rewarded video at " + location + " completed");
				if (didCompleteRewardedVideoEvent != null)
				{
					didCompleteRewardedVideoEvent(REWARD_AMOUNT);
				}
				if (didFinishRewardedVideoEvent != null)
				{
					didFinishRewardedVideoEvent(location, "Closed");
				}
			}
			else
			{
				Console.WriteLine("Chartboost: interstitial at " + location + " closed");
				if (didFinishInterstitialEvent != null)
				{
					didFinishInterstitialEvent(location, "Closed");
				}
			}
		}
	}
}
