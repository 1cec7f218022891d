/*
 * Shows one house ad as a modal overlay that freezes game time. UpdateHouseAd must run first to
 * supply the ad info. No and Escape report a declined click; Yes opens the ad's URL when it has
 * one and reports the click. Both paths hide the overlay and call DoShowComplete.
 */
using UnityEngine;

public class UIHouseAd : MonoBehaviour {

	public HouseAdsManager houseAdsManager;
	public GameObject noButtonGO;
	public UITexture imageTexture;
	private HouseAdInfo houseAdInfo;
    
    private void Update()
    {
        // Update only runs while the object is active, so Escape only declines a visible ad, even
        // when the No button is hidden.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnNoButtonClick();
        }
    }

	public void OnNoButtonClick() {
		Toggle(false);
		houseAdsManager.PostHouseAdsClicked(houseAdInfo.id, false);
		houseAdsManager.DoShowComplete();
	}

	public void OnYesButtonClick() {
		Toggle(false);

		if (houseAdInfo.isOpenURL) {
			Application.OpenURL(houseAdInfo.url);
			houseAdsManager.PostHouseAdsClicked(houseAdInfo.id, true);
			// The click is recorded on the info object before WriteCachedHouseAds persists the
			// cache.
			houseAdInfo.isClicked = true;
		}
		
		houseAdsManager.DoShowComplete();
		houseAdsManager.WriteCachedHouseAds();
	}

	private void Toggle(bool isShown = true) {
		gameObject.SetActive(isShown);
		// A timeScale of 0 pauses time-scaled gameplay while the ad is shown.
		Time.timeScale = isShown ? 0 : 1;
	}

	public void UpdateHouseAd(HouseAdInfo hai) {
		Toggle();
		houseAdInfo = hai;
		imageTexture.mainTexture = hai.texture;
		// The No button is offered only for ads that open a URL.
		noButtonGO.SetActive(houseAdInfo.isOpenURL);
	}
}
