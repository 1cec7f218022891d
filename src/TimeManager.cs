/*
 * Raises half-second, one-second and ten-second tick events from Update using unscaled time. It
 * also records the last pause or quit time in PlayerPrefs from UnbiasedTime, and computes the next
 * midnight. PauseTime and ResumeTime share a counter, so nested pauses must all be resumed before
 * Time.timeScale returns to 1. WaitAndCall runs a delayed callback on the single component.
 */
using Gemini;
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections;

public class TimeManager : MonoBehaviour {
	private static TimeManager			_instance = null;

	public static event UnityAction 	secondPassedEvent;
	public static event UnityAction 	halfSecondPassedEvent;
	public static event UnityAction 	tenSecondsPassedEvent;

	const string					PREF_LAST_LOGIN_DATE_TIME = "LastLogin";
	const float						DAY_TO_SECONDS = 86400f;
	private static float			_nextSecondPassedTime;
	private static float			_nextHalfSecondPassedTime;
	private static float			_nextTenSecondsPassedTime;
	
	/// <summary>
	/// Falls back to the current time when nothing has been stored yet.
	/// </summary>
	public static DateTime lastLoginDateTime {
		get {
			return DateTimeUtils.GetPlayerPrefs(PREF_LAST_LOGIN_DATE_TIME, UnbiasedTime.Instance.Now());
		}
	}

	/// <summary>
	/// Adds the seconds left until midnight: at 18:00, 86400 - 64800 = 21600 seconds gives 00:00 of
	/// the next day.
	/// </summary>
	public static DateTime nextDay {
		get {
			DateTime dateTime = UnbiasedTime.Instance.Now();
			return dateTime.AddSeconds (DAY_TO_SECONDS - UnbiasedTime.Instance.Now ().TimeOfDay.TotalSeconds);
		}
	}

	private void Awake() {
		_instance = this;
	}

	private void Start() {
		_nextSecondPassedTime = Time.unscaledTime + 1;
		_nextHalfSecondPassedTime = Time.unscaledTime + 0.5f;
		_nextTenSecondsPassedTime = Time.unscaledTime + 10;
	}

	private void Update() {
		// Unscaled time keeps the ticks firing while PauseTime holds timeScale at 0. Each next
		// time is measured from now, so a slow frame fires one event, not a burst of catch-up
		// events.
		if (Time.unscaledTime >= _nextSecondPassedTime) {
			_nextSecondPassedTime = Time.unscaledTime + 1;
			if (secondPassedEvent != null) {
				secondPassedEvent();
			}
		}

		if (Time.unscaledTime >= _nextHalfSecondPassedTime) {
			_nextHalfSecondPassedTime = Time.unscaledTime + 0.5f;
			if (halfSecondPassedEvent != null) {
				halfSecondPassedEvent();
			}
		}

		if (Time.unscaledTime >= _nextTenSecondsPassedTime) {
			_nextTenSecondsPassedTime = Time.unscaledTime + 10;
			if (tenSecondsPassedEvent != null) {
				tenSecondsPassedEvent();
			}
		}
	}

	/// <summary>
	/// Positive when target is later than start; for example, target 10:00:30 and start 10:00:00
	/// give 30.
	/// </summary>
	public static double CompareSeconds(DateTime target, DateTime start) {
		TimeSpan timeSpan = (target - start);
		return timeSpan.TotalSeconds;
	}

	private void OnApplicationPause(bool pasued) {
		if (pasued) {
			DateTimeUtils.SetPlayerPrefs(PREF_LAST_LOGIN_DATE_TIME, UnbiasedTime.Instance.Now());
		}
	}

	private void OnApplicationQuit() {
		DateTimeUtils.SetPlayerPrefs(PREF_LAST_LOGIN_DATE_TIME, UnbiasedTime.Instance.Now());
	}
	

	/// <summary>
	/// Counts outstanding pauses. After two PauseTime calls, the first ResumeTime leaves the count
	/// at 1 and time stays stopped; the second resumes it.
	/// </summary>
	private static int 	_pausedTimeCount;
	/// <summary>
	/// Pause the time.
	/// </summary>
	public static void PauseTime() {
		_pausedTimeCount++;
		Time.timeScale = 0f;
	}
	
	/// <summary>
	/// Resumes the time.
	/// </summary>
	public static void ResumeTime() {
		_pausedTimeCount--;
		if (_pausedTimeCount > 0) {
			Debug.LogFormat("TimeManager:NormalTimeScale - not resume yet, _pausedTimeCount={0}", _pausedTimeCount);
			return;
		}
		// Resetting to 0 also undoes a ResumeTime call made with no matching pause, which would
		// otherwise leave the count at -1.
		Time.timeScale = 1f;
		_pausedTimeCount = 0;
	}

	/// <summary>
	/// Wait and call some action
	/// </summary>
	/// <param name="seconds">Seconds.</param>
	/// <param name="callAction">Call action.</param>
	public static void WaitAndCall(float seconds, UnityAction callAction) {
		// Requires a TimeManager that has already run Awake. The wait uses WaitForSeconds, which
		// counts scaled time and so stalls while time is paused.
		_instance.StartCoroutine(_instance.WaitAndCallCoroutine(seconds, callAction));
	}

	/// <summary>
	/// Wait and call
	/// </summary>
	/// <param name="seconds">Seconds.</param>
	/// <param name="callAction">Call action.</param>
	IEnumerator WaitAndCallCoroutine(float seconds, UnityAction callAction) {
		yield return new WaitForSeconds(seconds);
		if (callAction != null) {
			callAction();
		}
	}
}
