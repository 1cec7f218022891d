// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): an ad is ready (unless a test says not); showing one "plays" it for a few
// seconds of simulated unscaled time and then reports it finished.
using System;
using System.Collections;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		private const float AD_SECONDS = 5f;

		private static bool _isReadyForTest = true;

		/// <summary>
		/// Only a test calls this; until it does, an ad is always ready.
		/// </summary>
		public static void SetReadyForTest(bool ready)
		{
			_isReadyForTest = ready;
		}

		public static bool isSupported
		{
			get { return true; }
		}

		public static void Initialize(string gameId, bool testMode)
		{
			Debug.Log("Advertisement:Initialize - gameId=" + gameId + ", testMode=" + testMode);
		}

		public static bool IsReady(string placementId)
		{
			return _isReadyForTest;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Console.WriteLine("Advertisement: playing video ad '" + placementId + "'");
			PluginRunner.Run(PlayCoroutine(placementId, showOptions));
		}

		private static IEnumerator PlayCoroutine(string placementId, ShowOptions showOptions)
		{
			yield return PluginRunner.WaitUnscaled(AD_SECONDS);
			Console.WriteLine("Advertisement: video ad '" + placementId + "' finished");
			if (showOptions != null && showOptions.resultCallback != null)
			{
				showOptions.resultCallback(ShowResult.Finished);
			}
		}
	}
}
