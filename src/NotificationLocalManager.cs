using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Local (device) notifications. The settings are kept in PlayerPrefs: the master switch is on by
/// default, each kind of reminder is off until the player accepts it. When the game goes to the
/// background or quits, the managers are asked to schedule their reminders
/// (scheduleNotificationsEvent); when it comes back they are cancelled. The device is not here:
/// scheduling and cancelling are printed on the console, as the plug-in stand-ins print.
/// </summary>
public class NotificationLocalManager : MonoBehaviour
{
	private const string PREF_NOTIFICATION = "Notification";
	private const string PREF_NOTIFICATION_ENERGY = "NotificationEnergyLocal";
	private const string PREF_NOTIFICATION_EVOLUTION = "NotificationEvolutionLocal";
	private const string PREF_NOTIFICATION_MUTATION = "NotificationMutationLocal";
	private const string PREF_NOTIFICATION_VIDEO_POOP = "NotificationVideoPoopLocal";

	public static event UnityAction scheduleNotificationsEvent;

	#region Settings
	public static bool isNotificationEnabled
	{
		get { return PlayerPrefs.GetInt(PREF_NOTIFICATION, 1) > 0; }
		set { PlayerPrefs.SetInt(PREF_NOTIFICATION, value ? 1 : 0); }
	}

	public static bool isNotificationEnergyLocalEnabled
	{
		get { return PlayerPrefs.GetInt(PREF_NOTIFICATION_ENERGY, 0) > 0; }
		set { PlayerPrefs.SetInt(PREF_NOTIFICATION_ENERGY, value ? 1 : 0); }
	}

	public static bool isNotificationEvolutionLocalEnabled
	{
		get { return PlayerPrefs.GetInt(PREF_NOTIFICATION_EVOLUTION, 0) > 0; }
		set { PlayerPrefs.SetInt(PREF_NOTIFICATION_EVOLUTION, value ? 1 : 0); }
	}

	public static bool isNotificationMutationLocalEnabled
	{
		get { return PlayerPrefs.GetInt(PREF_NOTIFICATION_MUTATION, 0) > 0; }
		set { PlayerPrefs.SetInt(PREF_NOTIFICATION_MUTATION, value ? 1 : 0); }
	}

	public static bool isNotificationVideoPoopLocalEnabled
	{
		get { return PlayerPrefs.GetInt(PREF_NOTIFICATION_VIDEO_POOP, 0) > 0; }
		set { PlayerPrefs.SetInt(PREF_NOTIFICATION_VIDEO_POOP, value ? 1 : 0); }
	}
	#endregion

	#region Unity
	private void Start()
	{
		CancelAllNotifications();
	}

	private void OnApplicationPause(bool paused)
	{
		if (paused)
			ScheduleNotifications();
		else
			CancelAllNotifications();
	}

	private void OnApplicationQuit()
	{
		ScheduleNotifications();
	}
	#endregion

	/// <summary>
	/// Replaces what was scheduled before with what the managers schedule now.
	/// </summary>
	private static void ScheduleNotifications()
	{
		CancelAllNotifications();

		if (!isNotificationEnabled)
			return;

		if (scheduleNotificationsEvent != null)
			scheduleNotificationsEvent();
	}

	/// <summary>
	/// fireTime is on the device clock.
	/// </summary>
	public static void ScheduleFixedTimeNotifications(string title, string message, DateTime fireTime, bool isRepeating = false, int badgeNumber = 1)
	{
		Console.WriteLine(string.Format("Notifications: scheduled '{0}': {1} at {2:yyyy-MM-dd HH:mm:ss}, repeating {3}, badge {4}",
			title, message, fireTime, isRepeating, badgeNumber));
	}

	private static void CancelAllNotifications()
	{
		Console.WriteLine("Notifications: all cancelled");
	}
}
