/*
 * Takes screenshots for the pet album or for sharing, and opens the Android share sheet. A lazily
 * created, persistent instance runs the coroutines. TakeScreenshot or QuickScreenshot picks a file
 * path and starts the capture. The coroutine then polls until the file appears and either hands it
 * to quick-share listeners or adds it to the album. Show shares the last captured file with a
 * random localized caption; the events tell listeners when the share UI toggles and when a quick
 * share is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.Events;
//import share intent
using Prime31;

public class ShareManager : MonoBehaviour
{
	private const string SHARE_TITLE = "Brian - Pet Evolution";
	private const string SHARE_HASH_TAGS = "#BrianGame";
	private const string SHARE_LINK = "http://www.petevolution.example/brian/dl";
	private static readonly string[] SHARE_CONTENT = new string[]{
		"Check out my Brian!",
		"How cute is my Brian :D",
		"My sweet memory with Brian~"
	};

	private static string _shareTag;

	public static event UnityAction<bool> onToggleShareEvent;
	public static event UnityAction<string> onQuickShareEvent;

	static ShareManager _instance = null;
	public static ShareManager instance
	{
		get
		{
			// Created on first access and kept across scene loads; _instance is assigned only
			// here, so a ShareManager placed in a scene is never returned.
			if (_instance == null)
			{
				GameObject go = new GameObject("ShareManager");
				_instance = go.AddComponent<ShareManager>();
                DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}

	#region Variables
	static string shareContent
	{
		get
		{
			// The integer Random.Range excludes the upper bound, giving indices 0–2; each read may
			// pick a different caption.
			return SHARE_CONTENT[Random.Range(0, SHARE_CONTENT.Length)].Localize();
		}
	}
	public static string selectedImageFilePath;
	public static string deathScreenshotFullPath{
		get {
			// Pet 7 with 3 album items gives "7Ideath_3.png" under persistentDataPath.
			return Path.Combine(Application.persistentDataPath, string.Format("{0}I{1}.png", PetData.petNumber, "death_"+ AlbumManager.albumItemCount));
		}
	}
	public static string selfieScreenshotFullPath{
		get {
			// From the album count up, the first name no kept picture has: a delete lowers the count.
			int n = AlbumManager.albumItemCount;
			// With a count of 3 and pictures 3 and 4 still kept, this returns the path for 5.
			while (AlbumManager.albumItems.Exists(item => item.filePath == Path.Combine(Application.persistentDataPath, string.Format("{0}I{1}.png", PetData.petNumber, n))))
				n++;
			return Path.Combine(Application.persistentDataPath, string.Format("{0}I{1}.png", PetData.petNumber, n));
		}
	}
	
	#endregion
	#region Methods
	public static void ToggleShare (bool isShown = true)
	{
		if (onToggleShareEvent != null)
			onToggleShareEvent (isShown);
		// Closing the share UI releases one pause request on the pet.
		if (!isShown)
			MyPet.ai.TogglePausePet (false);
	}

	public static void QuickScreenshot (bool quickShare = false, float delay = 0f)
	{
		// Both paths capture a non-full, selfie-path screenshot; with a delay, the capture starts
		// after that many seconds.
		if (delay <= 0)
			instance.StartCoroutine (instance.TakeScreenshotCoroutine (false, false, quickShare));
		else 
			instance.StartCoroutine (instance.DelayScreenshot (delay, quickShare));
	}

	IEnumerator DelayScreenshot (float delay = 0.25f, bool quickShare = false)
	{
		yield return new WaitForSeconds (delay);
		instance.StartCoroutine (instance.TakeScreenshotCoroutine (false, false, quickShare));
	}

	public static void TakeScreenshot (bool isFullScreenshot = true, bool isDead = true, bool quickShare = false, DiagnosisType diagnosis = DiagnosisType.None)
	{
		// A live (non-death) screenshot also triggers the level-up UI.
		if (!isDead) {
			GameplayUIManager.DoLevelUp();
		}

		// ADD Deathcause as a hashtag
		string diagnosisTag = null;
		string descriptionTag = null;
		// Any unlisted diagnosis, including None, leaves both tags null.
		switch (diagnosis)
		{
			case DiagnosisType.NoEnergy:
				diagnosisTag = "#paythebills";
				break;

			case DiagnosisType.Starvation:
				diagnosisTag = "#ForgotToFeedMyPet";
				break;

			case DiagnosisType.Boredom:
				diagnosisTag = "#BoredToDeath";
				break;

			case DiagnosisType.Filthy:
				diagnosisTag = "#ForgotToBatheMyPet";
				break;

			case DiagnosisType.Insomnia:
				diagnosisTag = "#insomnia";
				break;

			case DiagnosisType.SleepDeprivation:
				diagnosisTag = "#PutYourPetToSleep";
				break;

			case DiagnosisType.Hypersomnia:
				diagnosisTag = "#hypersomnia";
				break;

			case DiagnosisType.Nyctophobia:
				diagnosisTag = "#MyPetIsAfraidOfTheDark";
				break;

			case DiagnosisType.Overpoke:
				diagnosisTag = "#poke";
				break;

			case DiagnosisType.Bloated:
				diagnosisTag = "#bloated";
				break;

			case DiagnosisType.ImbalanceDiet:
				diagnosisTag = "#ImbalanceDiet";
				break;

			case DiagnosisType.SoakedToDeath:
				diagnosisTag = "#SoakedBrian";
				break;

			case DiagnosisType.WallCollision:
				diagnosisTag = "#SuckerPunched!";
				break;

			case DiagnosisType.Concussion:
				diagnosisTag = "#SensitiveBrian";
				break;

			case DiagnosisType.VitaminDeficiency:
				diagnosisTag = "#SickBrian";
				break;
			case DiagnosisType.ExperimentalDrug:
				diagnosisTag = "Experimental Drug";
				descriptionTag = "Experimental Syringe has a chance of killing Brian.";
				break;

		}

		if (diagnosis == DiagnosisType.None)
			_shareTag = SHARE_HASH_TAGS;
		else
			_shareTag = "\npetevolution.example/brian/get\n#BrianGame";

		instance.StartCoroutine(instance.TakeScreenshotCoroutine(isFullScreenshot, isDead, quickShare, diagnosisTag, descriptionTag));
	}

	IEnumerator TakeScreenshotCoroutine(bool isFullScreenshot, bool isDead = true, bool quickShare = false, string diagnosisTag = null, string descriptionTag = null)
	{
		//take screenshot
		selectedImageFilePath = deathScreenshotFullPath;
		
		if(!isDead) {
			selectedImageFilePath = selfieScreenshotFullPath;
		}
		// A full capture saves the whole screen; otherwise ScreenshotCamera renders the picture
		// with the diagnosis tags.
		if (isFullScreenshot)
			TakeFullScreenshot();
		else
			ScreenshotCamera.TakeScreenshot(selectedImageFilePath, diagnosisTag, descriptionTag);

		UIShareBoard.SetToShowWhenActive();
		// Polls every 0.1 s until the file has been written, then waits one more 0.1 s before it
		// is used.
		while (!File.Exists(selectedImageFilePath))
			yield return new WaitForSeconds(0.1f);

		yield return new WaitForSeconds(0.1f);
		
		if (!isFullScreenshot)
			ScreenshotCamera.Toggle(false);

		// A quick share goes to listeners only if one is subscribed; otherwise the picture is
		// added to the album.
		if (quickShare && onQuickShareEvent != null)
			onQuickShareEvent (selectedImageFilePath);
		else
			AlbumManager.AddToAlbum(selectedImageFilePath);
	}

	void TakeFullScreenshot()
	{
		Application.CaptureScreenshot(selectedImageFilePath);
	}

	public static void Show()
	{
		// Nothing is shared until a file exists at the selected path.
		if (!File.Exists(selectedImageFilePath))
			return;

		// The body is a random caption, the hashtag and the link; the subject line is a second,
		// separately drawn caption.
		EtceteraAndroid.shareWithNativeShareIntent(shareContent + "\n#BrianGame\n" + SHARE_LINK, SHARE_TITLE.Localize(), shareContent, selectedImageFilePath);
	}
	#endregion
}
