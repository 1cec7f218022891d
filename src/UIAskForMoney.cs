/*
 * Drives a two-choice panel through a static instance set in Awake: ShowPanel uses a compact
 * layout and ShowFullPanel a taller one with the event image, and both slide the selection panel
 * in. Cancel raises cancelledEvent, while WatchVideo waits for the rewarded ad callback before
 * raising confirmedEvent; both then hide every panel. ShowConfirm and HideConfirmPanel swap
 * between the selection and confirm panels and their masks.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIAskForMoney : MonoBehaviour {
	public UILabel titleText;
	public UILabel reasonForMoney;
	public UILabel freeText;
	public UILabel moneyText;
	public UISprite displayIcon;
	public Transform buttonTF;
	public Transform bgTF;
	public UISprite bgSprite;
	public GameObject imgGO;
	public GameObject confirmPanel;
	public GameObject confirmMaskGO;
    public GameObject selectionPanel;
	public GameObject selectionMaskGO;

	/// <summary>
	/// Raised with no arguments; listeners such as GameEventManager decide what a cancel or a
	/// watched video means.
	/// </summary>
	public static event UnityAction cancelledEvent;
	public static event UnityAction confirmedEvent;

	public static UIAskForMoney instance;

	private static readonly Vector3 BUTTONS_DEFAULT_POS = new Vector3 (0, 400, 0);
	private static readonly Vector3 BUTTONS_FULL_WINDOW_POS = new Vector3 (0, 70, 0);
	private static readonly Vector3 BG_DEFAULT_POS = Vector3.zero;
	private static readonly Vector3 BG_FULL_WINDOW_POS = new Vector3 (0, 50, 0);
	private static readonly Vector3 BG_SPRITE_DEFAULT_POS = new Vector3 (0, 344, 0);
	private static readonly Vector3 BG_SPRITE_FULL_WINDOW_POS = new Vector3 (0, 300, 0);

	private static readonly Vector2 BG_SPRITE_DEFAULT_SIZE = new Vector3 (392, 291);
	private static readonly Vector2 BG_SPRITE_FULL_SIZE = new Vector2 (392, 620);

	private void Awake() {
		instance = this;
	}

	private void OnEnable()	{
	}

	public static void ShowRevivePanel() {
		ShowPanel(UIGameplayHandler.diagnosis, UIGameplayHandler.reason, "Revive\nfor free?", "Revive\n$2k",string.Empty, 2000);
	}

	public static void ShowPanel(string title, string reason, string free, string paid, string icon, int amount)
    {
		instance.ToggleFullView(false);

		instance.titleText.text = title;
		instance.reasonForMoney.text = reason;
		instance.freeText.text = free;
		instance.moneyText.text = paid;
		instance.displayIcon.spriteName = icon;

		instance.selectionPanel.SetActive(true);
	}

	public static void ShowFullPanel(EventData itemData)
	{
		ShowFullPanel(itemData.eventTitle, itemData.description, itemData.watchVideoText, itemData.payCoinsText, itemData.icon, (int)itemData.amount);
	}

	public static void ShowFullPanel(string title, string reason, string free, string paid, string icon, int amount)
    {
		instance.ToggleFullView(true);

		instance.titleText.text = title;
		instance.reasonForMoney.text = reason;
		instance.freeText.text = free;
		// Appends a dollar sign and the NumberHelper.MorphNumber form of amount to the paid text.
		instance.moneyText.text = paid + " $" + NumberHelper.MorphNumber(amount);
		instance.displayIcon.spriteName = icon;

		instance.selectionPanel.SetActive(true);
	}

	private void ToggleFullView(bool fullView = false)
	{
		// The image object is shown only in full view, where GameEventManager.SetEvent parents the
		// card's image holder under it.
		instance.imgGO.SetActive(fullView);

		if (fullView)
        {
			buttonTF.localPosition = BUTTONS_FULL_WINDOW_POS;
			bgTF.localPosition = BG_FULL_WINDOW_POS;
			bgSprite.transform.localPosition = BG_SPRITE_FULL_WINDOW_POS;			
			bgSprite.width = (int)BG_SPRITE_FULL_SIZE.x;
			bgSprite.height = (int)BG_SPRITE_FULL_SIZE.y;
		}
        else
        {
			buttonTF.localPosition = BUTTONS_DEFAULT_POS;
			bgTF.localPosition = BG_DEFAULT_POS;
			bgSprite.transform.localPosition = BG_SPRITE_DEFAULT_POS;
			bgSprite.width = (int)BG_SPRITE_DEFAULT_SIZE.x;
			bgSprite.height = (int)BG_SPRITE_DEFAULT_SIZE.y;
		}

		selectionMaskGO.SetActive(true);
		confirmMaskGO.SetActive(false);

		// Placed 750 units above and tweened to 0 over 0.35 s; ignoretimescale keeps the slide
		// moving while game time is paused for an event.
		selectionPanel.transform.localPosition = new Vector3(0, 750, 0);
		iTween.MoveTo(selectionPanel, iTween.Hash("y", 0, "isLocal", true, "time", 0.35f, "ignoretimescale", true));
	}

	public void Cancel() {
		if(cancelledEvent != null) {
			// Invoked before hiding; with no subscribers the null check skips it and the panel
			// only closes.
			cancelledEvent.Invoke();
		}

		HideAllPanels();
    }

    /// <summary>
    /// Swaps in the confirm panel, sliding it from 850 units above, and moves the active mask with
    /// it.
    /// </summary>
    public void ShowConfirm() {
		confirmPanel.SetActive(true);
		selectionPanel.SetActive(false);

		selectionMaskGO.SetActive(false);
		confirmMaskGO.SetActive(true);

		confirmPanel.transform.localPosition = new Vector3(0, 850, 0);
		iTween.MoveTo(confirmPanel, iTween.Hash("y", 0, "isLocal", true, "time", 0.35f, "ignoretimescale", true));
	}

    /// <summary>
    /// Closes without raising either event, so no listener learns of the choice.
    /// </summary>
    public void HidePanel() {
		selectionPanel.SetActive(false);

        HideAllPanels();
    }

	public void HideConfirmPanel()
    {
		confirmPanel.SetActive(false);
		selectionPanel.SetActive(true);

		selectionMaskGO.SetActive(true);
		confirmMaskGO.SetActive(false);
	}

	public void HideAllPanels() {
		confirmPanel.SetActive(false);
		selectionPanel.SetActive(false);
		confirmMaskGO.SetActive(false);
		selectionMaskGO.SetActive(false);
	}

	public void WatchVideo() {
		// The ad system calls ConfirmVideoPlaying back; confirmedEvent is raised only through that
		// callback, not when the button is pressed.
		AdsManager.ShowRewardedVideoAd(ConfirmVideoPlaying);
	}

	public void ConfirmVideoPlaying() {
		if(confirmedEvent != null) {
			confirmedEvent.Invoke();
		}
		
		HideAllPanels();
	}
}
