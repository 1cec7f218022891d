/*
 * Shows review prompts and toasts through Prime31's EtceteraAndroid from static methods,
 * localizing the prompt title and message first. Only the delayed prompt needs an instance: a
 * singleton created on first use runs a coroutine that waits, then calls AskForReview.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class EtceteraComboManager : MonoBehaviour
{
#region Singleton

	static EtceteraComboManager _instance;
	
	static EtceteraComboManager instance
	{
		get
		{
			// Created on first use. DontDestroyOnLoad keeps it across scene loads so a pending
			// delayed prompt survives a scene change.
			if( _instance == null )
			{
				var go = new GameObject( "EtceteraComboManager" );
				_instance = go.AddComponent<EtceteraComboManager>();
				DontDestroyOnLoad( go );
			}
			return _instance;
		}
	}

#endregion

	#region URLs

	const string STORE_STUDIO_URL = "itms://itunes.apple.com/developer/example-studio/id000000000";

	#endregion

	#region Alllll the messages

	const string ASK_REVIEW_TITLE = "Loving Brian?";
	const string ASK_REVIEW_MSG = "Let us know what you like about the game.";

	const int LAUNCHES_UNTIL_PROMPT = 10;
	const int HOURS_UNTIL_FIRST_PROMP = 24;
	const int HOURS_BETWEEN_PROMPTS = 72;

	#endregion

	public static void ScheduleAskForReview()
	{
		EtceteraAndroid.askForReview( LAUNCHES_UNTIL_PROMPT, HOURS_UNTIL_FIRST_PROMP, HOURS_BETWEEN_PROMPTS, LocalizeUtils.Localize( ASK_REVIEW_TITLE ), LocalizeUtils.Localize(ASK_REVIEW_MSG), false );
	}

	public static void WaitAndAskForReview(float seconds)
	{
		// Static methods cannot start coroutines, so the singleton hosts it.
		instance.StartCoroutine(instance.WaitAndAskForReviewCoroutine(seconds));
	}

	IEnumerator WaitAndAskForReviewCoroutine(float seconds)
	{
		// WaitForSeconds uses scaled time, so a Time.timeScale of 0 holds the prompt back.
		yield return new WaitForSeconds(seconds);
		AskForReview();
	}

	public static void AskForReview()
	{
		EtceteraAndroid.askForReviewNow( LocalizeUtils.Localize( ASK_REVIEW_TITLE ), LocalizeUtils.Localize( ASK_REVIEW_MSG ), false );
	}

	public static void ShowReviewpage()
	{
		EtceteraAndroid.openReviewPageInPlayStore(false);
	}

	public static void ShowToast( string text, bool useShortDuration = true )
	{
		EtceteraAndroid.showToast( text, useShortDuration );
	}
}
