using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// The house ad at launch: HouseAdsManager asks the game's server for the ads and shows the
	/// first due one in UIHouseAd, a full-screen picture with Yes and No, hidden until shown.
	/// </summary>
	static void BuildHouseAd()
	{
		HouseAdsManager manager = Obj("HouseAdsManager").AddComponent<HouseAdsManager>();

		UIHouseAd ad = Obj("UIHouseAd", uiRoot).AddComponent<UIHouseAd>();
		GameObject go = ad.gameObject;
		ad.houseAdsManager = manager;
		ad.imageTexture = Obj("Image", go, 0f, 100f, typeof(UITexture)).GetComponent<UITexture>();
		Button(go, "YesButton", ad, "OnYesButtonClick", 150f, -450f);
		ad.noButtonGO = Button(go, "NoButton", ad, "OnNoButtonClick", -150f, -450f);
		go.SetActive(false);

		Set(manager, "_uiHouseAd", ad);
	}
}
