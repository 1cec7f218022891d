/*
 * Holds one house ad record, built either from a server hashtable or from the pipe-delimited
 * string it writes to PlayerPrefs. The string form keeps the per-device counters,
 * numLaunchesWaited and isClicked, across launches. Sync carries those counters onto a freshly
 * fetched copy. The three flag properties decide whether the ad may be shown.
 */
using System.Collections;
using UnityEngine;
using System;

public class HouseAdInfo {

	public int id;
	public int gameId;
	public string imageFilename;
	public int width;
	public int height;
	public bool isOpenURL;
	public string url;
	public int numLaunchesRepeat;

	public int numLaunchesWaited;
	public bool isClicked;

	public Texture2D texture;

	/// <summary>
	/// Concatenating with "" turns a missing key into an empty string, which int.Parse rejects with
	/// a FormatException. Width and height start at 100 here; loading the image later sets the real
	/// size.
	/// </summary>
	public HouseAdInfo(Hashtable ht)
	{
		id = int.Parse(""+ht["id"]);
		gameId = int.Parse(""+ht["games_id"]);
		imageFilename = ""+ht["image_portrait"];
		width = 100;
		height = 100;
		isOpenURL = ""+ht["open_url"]=="1";
		url = ""+ht["url_android"];
		numLaunchesRepeat = int.Parse(""+ht["num_launches_repeat"]);

		numLaunchesWaited = 0;
		isClicked = false;

		texture = null;
	}

	/// <summary>
	/// Reads the ten fields in the exact order playerPrefString writes them. Fewer than ten parts
	/// throws IndexOutOfRangeException, which ReadCachedHouseAds catches and logs.
	/// </summary>
	public HouseAdInfo(string data)
	{
		string[] parts = data.Split("|"[0]);

		id = int.Parse(parts[0]);
		gameId = int.Parse(parts[1]);
		imageFilename = parts[2];
		width = int.Parse(parts[3]);
		height = int.Parse(parts[4]);
		isOpenURL = parts[5]=="1";
		url = parts[6];
		numLaunchesRepeat = int.Parse(parts[7]);
		numLaunchesWaited = int.Parse(parts[8]);
		isClicked = parts[9]=="1";

		texture = null;
	}

	/// <summary>
	/// A zero or negative repeat count means the ad is shown once, tracked through the shown-ids
	/// list.
	/// </summary>
	public bool isOneOff { get { return numLaunchesRepeat<=0; }}
	/// <summary>
	/// With numLaunchesRepeat 3, two waited launches give false, and a third gives true.
	/// </summary>
	public bool isRepeatCanShow { get { return numLaunchesWaited>=numLaunchesRepeat; }}
	/// <summary>
	/// Ads that open a URL need a non-empty url. Any other ad can always be shown.
	/// </summary>
	public bool canShow { get { return !isOpenURL || !string.IsNullOrEmpty(url); }}

	public void SetTexture(Texture2D tex)
	{
		texture = tex;
	}

	/// <summary>
	/// Copies only the device-side counters, so a refresh from the server keeps launch progress and
	/// click state.
	/// </summary>
	public void Sync(HouseAdInfo hai)
	{
		numLaunchesWaited = hai.numLaunchesWaited;
		isClicked = hai.isClicked;
	}

	public string playerPrefString { get {
			return id+"|"+gameId+"|"+imageFilename+"|"+width+"|"+height+"|"+(isOpenURL?"1":"0")+"|"+url+"|"+numLaunchesRepeat+"|"+numLaunchesWaited+"|"+(isClicked?"1":"0");
		}}

	public override string ToString ()
	{
		return string.Format ("[HouseAdsInfo: id={0}, title={1}, imageFilename={2}, width={3}, height={4}, isOpenURL={5}, url={6}, numLaunchesRepeat={7}, numLaunchesWaited={8}, isClicked={9}]", id, gameId, imageFilename, width, height, isOpenURL, url, numLaunchesRepeat, numLaunchesWaited, isClicked);
	}
}
