/*
 * On the first scene load only, restores cached ads and their local images, then fetches the ad
 * list from the server. The fetched list replaces the cache: its counters are synced, and images
 * of dropped ads are deleted. One coroutine then loads or downloads textures while another waits
 * to show the first eligible ad. Showing hands the ad to the UI and switches to the HouseAd state.
 * DoShowComplete restores the previous state and destroys this object once textures are loaded and
 * any click post has returned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class HouseAdsManager : MonoBehaviour {

	private const string PREFS_CACHED_HOUSE_AD		= "CachedHouseAd";
	private const string PREFS_SHOWN_HOUSE_AD_IDS	= "ShownHouseAdIds";
	private const string DIR_SERVER_HOUSE_ADS		= "images/";

	[SerializeField]
	private int _myGameId						= 1;

	[SerializeField]
	private UIHouseAd _uiHouseAd		= null;

	[SerializeField]
	private bool _debugMode				= false;

	/// <summary>
	/// These lists are static so they outlive this object. UpdateHouseAdInfos replaces
	/// _houseAdInfos as a whole.
	/// </summary>
	private static List<HouseAdInfo> _houseAdInfos		= new List<HouseAdInfo>();
	private static List<int> _shownHouseAdIds			= new List<int>();

	/// <summary>
	/// DoShowComplete destroys the object only after both this flag and _isPostClickedReturned are
	/// set.
	/// </summary>
	private bool _isAllTexturesLoaded					= false;
	private bool _isPostClickedReturned					= false;

	/// <summary>
	/// Captured just before switching to the HouseAd state, so DoShowComplete can switch back.
	/// </summary>
	private State _prevState;

  /// <summary>
  /// Set in Start, so any instance awakened later in the same launch destroys itself.
  /// </summary>
  private static bool isLoadedThisLaunch = false;

	/// <summary>
	/// For example, an ownedSyringeCount of 1 suppresses every house ad, while 2 allows one.
	/// </summary>
	private bool canShowHouseAd { get { return SyringeManager.ownedSyringeCount>1; }}

	private void Awake()
	{
		if(isLoadedThisLaunch) {
			Destroy (gameObject);
			return;
		}

		ReadCachedHouseAds();
		ReadShownHouseAdIds();
	}

	private void Start()
	{
		ServerManager.Get("house_ads",
		                  OnGetHouseAdsInfoComplete,
		                  OnGetHouseAdsInfoFail);

    isLoadedThisLaunch = true;
	}

	private void OnGetHouseAdsInfoComplete(Hashtable[] htArray)
	{
		// An empty response wipes the cache and the shown ids. Preloading with an empty list then
		// ends in the no-ad completion path.
		if(htArray.Length>0)
		{
			List<HouseAdInfo> newHouseAdInfos = new List<HouseAdInfo>();

			foreach( Hashtable ht in htArray )
			{
				HouseAdInfo hai = new HouseAdInfo(ht);
				// Ads for this game itself and ads that cannot be shown are dropped before the
				// cache is replaced.
				if(hai.gameId==_myGameId)
				{
					continue;
				}
				if(!hai.canShow)
				{
					continue;
				}
				newHouseAdInfos.Add(hai);
			}

			PreloadHouseAd(newHouseAdInfos);
		}
		else
		{
			ClearAll();
			PreloadHouseAd(new List<HouseAdInfo>());
		}
	}

	private void OnGetHouseAdsInfoFail(string error)
	{
	  // If the fetch fails, the ad is chosen from whatever was read from the cache, images included.
	  if (gameObject != null) {
  		// PreloadTexturesCoroutine never runs on this path. Setting the flag keeps
  		// ShowHouseAdCoroutine from waiting forever on a missing texture.
  		_isAllTexturesLoaded = true;
  		StartCoroutine(ShowHouseAdCoroutine(GetFirstValidHouseAd()));
    }
	}

	//PlayerPrefs
	private void ReadCachedHouseAds()
	{
		// Each entry is one playerPrefString. A malformed entry is logged and skipped, and the
		// rest still load.
		string[] prefValues = PlayerPrefsX.GetStringArray(PREFS_CACHED_HOUSE_AD);

		for(int i=0, imax=prefValues.Length; i<imax; ++i)
		{
			try
			{
				HouseAdInfo hai = new HouseAdInfo(prefValues[i]);
				_houseAdInfos.Add(hai);
			}
			catch(System.Exception e)
			{
				Debug.LogError("HouseAdsManager:ReadCachedHouseAds - Exception="+e);
			}
		}

		if(_houseAdInfos.Count>0)
		{
		    for(int i=0, imax=_houseAdInfos.Count; i<imax; ++i)
		    {
		       	HouseAdInfo hai = _houseAdInfos[i];
				string filePath = GetLocalImagePath(hai.imageFilename);
		       
		        // Ads with no local image keep a null texture here. PreloadTexturesCoroutine
		        // fetches them later.
		        if(filePath==null || !File.Exists(filePath))
		        {
		            continue;
		        }

				Texture2D t2d = new Texture2D(hai.width, hai.height, TextureFormat.RGB24, false);
	            try
	            {
					if(_debugMode) { Debug.Log("HouseAdsManager:ReadCachedHouseAds - Reading "+filePath); }

	                byte[] textureBytes = File.ReadAllBytes(filePath);
	                t2d.LoadImage(textureBytes);//auto-resizes the texture dimensions.
	            }
	            catch
	            {
	                // If reading or decoding fails, the ad keeps no texture.
	                t2d = null;
	            }

				hai.SetTexture(t2d);
		   }
	      }
	}

	/// <summary>
	/// Rewrites the whole cached array. It is called after every change to the list or to the
	/// counters.
	/// </summary>
	public void WriteCachedHouseAds()
	{
		if(_debugMode) { Debug.Log("HouseAdsManager:WriteCachedHouseAds - _houseAdInfos.Count="+_houseAdInfos.Count); }

		string[] prefValues = new string[_houseAdInfos.Count];

		for(int i=0, imax=_houseAdInfos.Count; i<imax; ++i)
		{
			prefValues[i] = _houseAdInfos[i].playerPrefString;
		}

		PlayerPrefsX.SetStringArray(PREFS_CACHED_HOUSE_AD, prefValues);
	}

	[ContextMenu("ClearCachedHouseAds")]
	private void ClearCachedHouseAds()
	{
		// Outside play mode the static list is empty, so it is first refilled from prefs to find
		// the image files to delete.
		if(!Application.isPlaying)
		{
			_houseAdInfos.Clear();
			ReadCachedHouseAds();
		}

		//Clearing images
		foreach(HouseAdInfo hai in _houseAdInfos)
		{
			string filePath = GetLocalImagePath(hai.imageFilename);
			if(filePath==null)
			{
				continue;
			}
			File.Delete(filePath);
			Debug.Log("Deleting house ad image at "+filePath);
		}

		_houseAdInfos.Clear();

		PlayerPrefs.DeleteKey(PREFS_CACHED_HOUSE_AD);
	}

	private void ReadShownHouseAdIds()
	{
		_shownHouseAdIds = new List<int>(PlayerPrefsX.GetIntArray(PREFS_SHOWN_HOUSE_AD_IDS));
	}

	private void WriteShownedHouseAdIds()
	{
		PlayerPrefsX.SetIntArray(PREFS_SHOWN_HOUSE_AD_IDS, _shownHouseAdIds.ToArray());
	}

	[ContextMenu("ClearShownedHouseAdIds")]
	private void ClearShownedHouseAdIds()
	{
		_shownHouseAdIds.Clear();

		PlayerPrefs.DeleteKey(PREFS_SHOWN_HOUSE_AD_IDS);
	}

	/// <summary>
	/// Posts to house_ads/&lt;id&gt; with confirmed set to 1 or 0. Either callback marks the post
	/// as returned, which unblocks DoShowComplete.
	/// </summary>
	public void PostHouseAdsClicked(int houseAdId, bool isConfirmed=true)
	{
		Dictionary<string, string> tParams = new Dictionary<string, string>(){
			{ "confirmed", isConfirmed?"1":"0" }
		};
		ServerManager.Post("house_ads/"+houseAdId, tParams,
			                  OnPostHouseAdsClickedComplete,
			                  OnPostHouseAdsClickedFail);
	}

	private void OnPostHouseAdsClickedComplete(Hashtable ht)
	{
		_isPostClickedReturned = true;
	}

	private void OnPostHouseAdsClickedFail(string error)
	{
		Debug.LogError("HouseAdsManager:OnPostHouseAdsClickedComplete - error="+error);
		_isPostClickedReturned = true;
	}

	private void PreloadHouseAd(List<HouseAdInfo> newHouseAdInfos)
	{
		if(_debugMode) { Debug.Log("HouseAdsManager:PreloadHouseAd - _houseAdInfos.Count="+_houseAdInfos.Count+", newHouseAdInfos.Count="+newHouseAdInfos.Count+","); }

		// The list must be replaced first so both coroutines and GetFirstValidHouseAd see the new
		// ads with their synced counters.
		UpdateHouseAdInfos(newHouseAdInfos);

		StartCoroutine(PreloadTexturesCoroutine());
		StartCoroutine(ShowHouseAdCoroutine(GetFirstValidHouseAd()));
	}

	//Make sure the ads match what's returned from the server.
	private void UpdateHouseAdInfos(List<HouseAdInfo> newHouseAdInfos)
	{
		//Deleting old files that don't match those in the current info
		List<int> newHouseAdIds = new List<int>();
		// Duplicate ids in one response make Dictionary.Add throw an ArgumentException.
		Dictionary<int, HouseAdInfo> newHouseAdInfoDict = new Dictionary<int, HouseAdInfo>();

		foreach(HouseAdInfo hai in newHouseAdInfos)
		{
			newHouseAdIds.Add(hai.id);
			newHouseAdInfoDict.Add(hai.id, hai);
		}

		// Cached ads missing from the new list lose their image file. Kept ads pass their counters
		// to the new instance, whose texture starts null and is reloaded below.
		foreach(HouseAdInfo hai in _houseAdInfos)
		{
			if(!newHouseAdIds.Contains(hai.id))
			{
				string filePath = GetLocalImagePath(hai.imageFilename);
				if(filePath!=null)
				{
					File.Delete(filePath);
				}
			}
			else
			{
				newHouseAdInfoDict[hai.id].Sync(hai);
			}
		}

		_houseAdInfos = newHouseAdInfos;

		WriteCachedHouseAds();
	}

	/// <summary>
	/// Works through the ads in order. A missing image is downloaded from ServerManager.DOMAIN plus
	/// images/ and saved locally; an existing file is read instead. The flag is set after the loop
	/// even when some images failed.
	/// </summary>
	private IEnumerator PreloadTexturesCoroutine()
	{
		for(int i=0,imax=_houseAdInfos.Count; i<imax; ++i)
		{
			HouseAdInfo hai = _houseAdInfos[i];

			string localFilePath = GetLocalImagePath(hai.imageFilename);
			if(localFilePath==null)
			{
				Debug.LogError("HouseAdsManager:PreloadLoadTexturesCoroutine - Invalid imageFilename="+hai.imageFilename);
				continue;
			}
			
			if(!File.Exists(localFilePath))
			{
				string imageUrl = ServerManager.DOMAIN+DIR_SERVER_HOUSE_ADS+hai.imageFilename;
				WWW www = new WWW(imageUrl);
				if(_debugMode) { Debug.Log(string.Format("Downloading {0}", imageUrl)); }

				// Waits for each download to finish, so images load one at a time.
				yield return www;

				if(www.error==null)
				{
					Texture2D texture = www.texture;
					// The image is saved as PNG whatever its source format, and LoadImage reads it
					// on later launches.
					File.WriteAllBytes(localFilePath, texture.EncodeToPNG());
					if(_debugMode) { Debug.Log(string.Format("Saving to {0}", localFilePath)); }

					hai.SetTexture(texture);
				}
				else
				{
					Debug.LogError(string.Format("HouseAdsManager:PreloadLoadTexturesCoroutine - www.error = {0}, imageUrl={1}", www.error, imageUrl));
				}
			}
			else
			{
				Texture2D t2d = new Texture2D(hai.width, hai.height, TextureFormat.RGB24, false);
				try
				{
					if(_debugMode) { Debug.Log(string.Format("Reading {0}", localFilePath)); }

					byte[] textureBytes = File.ReadAllBytes(localFilePath);
					t2d.LoadImage(textureBytes);
				}
				catch
				{
					t2d = null;
				}

				hai.SetTexture(t2d);
			}
		}

		_isAllTexturesLoaded = true;
	}

	/// <summary>
	/// Resolves the file name under persistentDataPath, or under the current directory if that is
	/// empty. It returns null for an empty name or a path that leaves the base directory. With base
	/// /data, ads/a.png gives /data/ads/a.png, but ../a.png resolves to /a.png, fails the /data/
	/// prefix check, and gives null.
	/// </summary>
	private static string GetLocalImagePath(string imageFilename)
	{
		if(string.IsNullOrEmpty(imageFilename))
		{
			return null;
		}

		string baseDir = Application.persistentDataPath;
		string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
		string fullPath = Path.GetFullPath(Path.Combine(basePath, imageFilename));

		// The trailing separator keeps a sibling such as /database from matching the base /data.
		string prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;
		if(!fullPath.StartsWith(prefix, System.StringComparison.Ordinal))
		{
			return null;
		}

		return fullPath;
	}

	private HouseAdInfo GetFirstValidHouseAd()
	{
		// When nothing has been shown yet, the first ad is returned whatever its type or counters.
		if(_shownHouseAdIds.Count==0 && _houseAdInfos.Count > 0)
		{
			return _houseAdInfos[0];
		}

		foreach(HouseAdInfo hai in _houseAdInfos)
		{
			if(hai.isOneOff)
			{
				if(!_shownHouseAdIds.Contains(hai.id))
				{
					return hai;
				}
			}
			else
			{
				//This is a repeat HA. Check if it's been clicked or waited for num launches.
				if(hai.isRepeatCanShow && !hai.isClicked)
				{
					//Good to go!
					return hai;
				}
			}
		}

		return null;
	}

	private IEnumerator ShowHouseAdCoroutine(HouseAdInfo hai)
	{
		if(_debugMode) { Debug.Log("HouseAdsManager:ShowHouseAdCoroutine("+hai+")"); }

		// This skip path still counts a launch for every ad. No click post will follow, so it is
		// marked as returned.
		if(!canShowHouseAd || hai==null) //No more house ads
		{
			if(_debugMode) { Debug.Log("HouseAdsManager:ShowHouseAdCoroutine - Don't show now, canShowHouseAd="+canShowHouseAd+", (hai==null)="+(hai==null)); }
			AddHouseAdsWaited();
			_isPostClickedReturned = true;
			DoShowComplete();
			yield break;
		}

		// Waits for the image, one frame at a time; an image that never loads ends the flow unshown.
		while(hai.texture==null && !_isAllTexturesLoaded)
		{
			yield return null;
		}
		// The loop above can end only once a texture arrives or all loading has finished.
		if(hai.texture==null)
		{
			_isPostClickedReturned = true;
			DoShowComplete();
			yield break;
		}

		yield return null; //For good measure.
		DoShowHouseAd(hai);
	}

	private void DoShowHouseAd(HouseAdInfo hai)
	{
		// The shown ad is reset before every ad is incremented, so it ends at 1 while each other
		// ad gains one.
		hai.numLaunchesWaited = 0;
		_shownHouseAdIds.Add(hai.id);
		WriteShownedHouseAdIds();

		AddHouseAdsWaited();

		_uiHouseAd.UpdateHouseAd(hai);
		// Only ads that open a URL leave the click flag false, until PostHouseAdsClicked gets a
		// reply.
		if(!hai.isOpenURL)
		{
			_isPostClickedReturned = true;
		}
		_prevState = StateManager.curState;
		StateManager.Set (State.HouseAd);
	}

	private void AddHouseAdsWaited()
	{
		foreach(HouseAdInfo hai in _houseAdInfos)
		{
			hai.numLaunchesWaited++;
		}

		WriteCachedHouseAds();
	}

	/// <summary>
	/// If either flag is unset, the object retries once a second through WaitToDestroyCoroutine.
	/// The state is restored only if it is still HouseAd.
	/// </summary>
	public void DoShowComplete()
	{
		if(_debugMode) { Debug.Log("HouseAdsManager:DoShowComplete()"); }

		if(_isAllTexturesLoaded && _isPostClickedReturned)
		{
			Destroy(gameObject);
		}
		else
		{
			StartCoroutine(WaitToDestroyCoroutine());
		}

		if (StateManager.Compare (State.HouseAd)) {
			StateManager.Set (_prevState);
		}
	}

	private IEnumerator WaitToDestroyCoroutine()
	{
		yield return new WaitForSeconds(1f);
		DoShowComplete();
	}

	[ContextMenu("ClearAll")]
	private void ClearAll()
	{
		ClearCachedHouseAds();
		ClearShownedHouseAdIds();
	}
}
