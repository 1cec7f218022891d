/*
 * Stores the audio and review-prompt settings in PlayerPrefs and flips the local-notification
 * flags held by NotificationLocalManager. Every flip raises a matching bool event so the settings
 * screen can show the new state. The static constructor applies the stored audio setting. Until a
 * review has been asked for, it also loads a saved review date or sets one three days after
 * UnbiasedTime's current time. DoAskPopUpReviewAfterPoop asks only once that date has passed, and
 * DoAskPopUpReview marks the request before handing it to EtceteraComboManager. FireEvents pushes
 * all current values to listeners that subscribed after startup.
 */
using System;
using UnityEngine;

public static class SettingManager {

	private const string URL_APP_STORE_IOS = "itms://itunes.apple.com/app/id0000000000";
	private const string URL_APP_STORE_ANDROID = "https://play.google.com/store/apps/details?id=com.example.petgame";

    private const string PREF_ASK_REVIEW_POPUP = "ReviewPopUp";
    private const string PREF_ASK_REVIEW_FROM_POOP_DATE = "AskReviewFromPoopDate";

    private const string PREF_AUDIO = "AudioEnabled";
    private const string PREF_NOTIFICATION = "Notification";

    /// <summary>
    /// The default DateTime means no date is scheduled. It stays at that value when a review was
    /// already asked for, which makes DoAskPopUpReviewAfterPoop return early.
    /// </summary>
    private static DateTime _scheduledAskReviewDateTime = new DateTime();

#region Delegate/properties

    /// <summary>
    /// Each event carries the new value of its setting.
    /// </summary>
    public static event UnityEngine.Events.UnityAction<bool> toggledEvent;
    public static event UnityEngine.Events.UnityAction<bool> evolutionNotificationToggledEvent;
    public static event UnityEngine.Events.UnityAction<bool> notificationToggledEvent;
    public static event UnityEngine.Events.UnityAction<bool> audioToggledEvent;
    public static event UnityEngine.Events.UnityAction<bool> mutationNotificationToggledEvent;
    public static event UnityEngine.Events.UnityAction<bool> energyNotificationToggledEvent;
    public static event UnityEngine.Events.UnityAction<bool> videoPoopNotificationToggledEvent;

    public static bool didAskReviewPopUp {
        get {
            // Stored as an int, with any positive value read as true. The default of 0 means a
            // fresh install has not yet been asked.
            return PlayerPrefs.GetInt(PREF_ASK_REVIEW_POPUP, 0) > 0;
        }
        set {
            PlayerPrefs.SetInt(PREF_ASK_REVIEW_POPUP, (value ? 1 : 0));
        }
    }

    public static bool isAudioEnabled {
        get {
            // The default of 1 turns audio on for a fresh install.
            return PlayerPrefs.GetInt(PREF_AUDIO, 1) > 0;
        }
        set {
            PlayerPrefs.SetInt(PREF_AUDIO, (value ? 1 : 0));
        }
    }

    #endregion

    static SettingManager() {
        //Init audio click
        ToggleAudio(isAudioEnabled);

        if(!didAskReviewPopUp) {
            // A stored date is reused, so the three days count from the first launch that
            // scheduled it, not from each launch.
            if(PlayerPrefs.HasKey(PREF_ASK_REVIEW_FROM_POOP_DATE)) {
                _scheduledAskReviewDateTime = DateTimeUtils.GetPlayerPrefs(PREF_ASK_REVIEW_FROM_POOP_DATE, new DateTime());
            } else {
                // Uses the same UnbiasedTime clock as the comparison in DoAskPopUpReviewAfterPoop.
                // For example, a first run on day 10 schedules day 13.
                _scheduledAskReviewDateTime = UnbiasedTime.Instance.Now().AddDays(3.0);

                // Saved at once so that later launches keep the same date.
                DateTimeUtils.SetPlayerPrefs(PREF_ASK_REVIEW_FROM_POOP_DATE, _scheduledAskReviewDateTime);
            }
        }
    }

    /// <summary>
    /// Call this method after all other initialization has completed to cause all ui elements
    /// of the setting screen to update with their appropriate value.
    /// </summary>
    public static void FireEvents() {
        // Each event is raised only when it has subscribers. The values are read fresh from their
        // sources rather than cached here.
        if( audioToggledEvent != null ) {
            audioToggledEvent(isAudioEnabled);
        }

        if( notificationToggledEvent != null ) {
            notificationToggledEvent(NotificationLocalManager.isNotificationEnabled);
        }

        if( evolutionNotificationToggledEvent != null ) {
            evolutionNotificationToggledEvent(NotificationLocalManager.isNotificationEvolutionLocalEnabled);
        }
        
        if( mutationNotificationToggledEvent != null ) {
            mutationNotificationToggledEvent(NotificationLocalManager.isNotificationMutationLocalEnabled);
        }

        if( energyNotificationToggledEvent != null ) {
            energyNotificationToggledEvent(NotificationLocalManager.isNotificationEnergyLocalEnabled);
        }

        if( videoPoopNotificationToggledEvent != null ) {
            videoPoopNotificationToggledEvent(NotificationLocalManager.isNotificationVideoPoopLocalEnabled);
        }
    }

    public static void Toggle(bool isShown = true) {
        // Shows or hides the settings screen only through whoever subscribes to toggledEvent.
        if(toggledEvent != null)
            toggledEvent(isShown);
    }

    public static void ToggleAudio() {
        // Flips the stored audio value and applies the opposite of the current state.
        ToggleAudio(!isAudioEnabled);
    }

    private static void ToggleAudio(bool isEnable = true) {
        // The value is saved first, then listeners are told, then the music follows, so listeners
        // that read isAudioEnabled see the new value.
        isAudioEnabled = isEnable;
        if(audioToggledEvent != null)
            audioToggledEvent(isEnable);

        if(isEnable) {
            BackgroundMusicController.RestartBackgroundMusic();
        } else {
            BackgroundMusicController.StopBackgroudMusic();
        }
    }

    public static void DoAskPopUpReviewAfterPoop() {
        Debug.LogFormat("SettingManager:DoAskPopUpReviewAfterPoop - didAskReviewPopUpBefore={0}, Now()={1}, _scheduledAskReviewDateTime={2}", didAskReviewPopUp, UnbiasedTime.Instance.Now(), _scheduledAskReviewDateTime);
        // Returns without asking when a review was already asked for, when no date is scheduled,
        // or when the date has not been reached. If the date is day 13, a call on day 12 returns,
        // and a call on day 13 or later asks.
        if(didAskReviewPopUp ||
            (_scheduledAskReviewDateTime == new DateTime()) ||
            (UnbiasedTime.Instance.Now() < _scheduledAskReviewDateTime))
            return;

        DoAskPopUpReview();
    }

    public static void DoAskPopUpReview() {
        if(didAskReviewPopUp)
            return;

        // The flag is set before the request, so later calls never ask again even if the store
        // prompt does not appear.
        didAskReviewPopUp = true;
        EtceteraComboManager.AskForReview();
    }

	public static void ToggleEvolutionNotification() {
		// Each toggle reads, inverts and writes the NotificationLocalManager flag, then raises its
		// event with the flag read back after the write.
		NotificationLocalManager.isNotificationEvolutionLocalEnabled = !NotificationLocalManager.isNotificationEvolutionLocalEnabled;

		if(evolutionNotificationToggledEvent != null) {
			evolutionNotificationToggledEvent(NotificationLocalManager.isNotificationEvolutionLocalEnabled);
		}
	}

	public static void ToggleMutationNotification() {
		NotificationLocalManager.isNotificationMutationLocalEnabled = !NotificationLocalManager.isNotificationMutationLocalEnabled;

        if(mutationNotificationToggledEvent != null) {
            mutationNotificationToggledEvent(NotificationLocalManager.isNotificationMutationLocalEnabled);
        }
    }

	public static void ToggleEnergyNotification() {
        NotificationLocalManager.isNotificationEnergyLocalEnabled = !NotificationLocalManager.isNotificationEnergyLocalEnabled;

        if(energyNotificationToggledEvent != null) {
            energyNotificationToggledEvent(NotificationLocalManager.isNotificationEnergyLocalEnabled);
        }
    }

    public static void ToggleVideoPoopNotification() {
        NotificationLocalManager.isNotificationVideoPoopLocalEnabled = !NotificationLocalManager.isNotificationVideoPoopLocalEnabled;

        if(videoPoopNotificationToggledEvent != null) {
            videoPoopNotificationToggledEvent(NotificationLocalManager.isNotificationVideoPoopLocalEnabled);
        }
    }

    public static void ToggleNotification() {
        NotificationLocalManager.isNotificationEnabled = !NotificationLocalManager.isNotificationEnabled;

		if(notificationToggledEvent != null) {
			notificationToggledEvent(NotificationLocalManager.isNotificationEnabled);
		}
    }

	public static void OpenAppStoreIOS() {
		Application.OpenURL(URL_APP_STORE_IOS);
	}

	public static void OpenAppStoreAndroid() {
		Application.OpenURL(URL_APP_STORE_ANDROID);
	}
}
