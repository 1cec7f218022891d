/*
 * Runs one modal message box on a UIBase. Static DoShow methods fill the labels of the instance
 * registered in Awake, keep up to three callbacks in static fields, and open the box in one of
 * three button layouts. The static methods depend on _instance, so they need that scene object to
 * have run Awake first. Opening the box pauses the pet and game time. Each click handler closes
 * the box and resumes play before running its stored callback.
 */
using UnityEngine;

public class UIMessageBox : UIBase {
	/// <summary>
	/// The callbacks are static and are overwritten by each show. Opening a new box before a click
	/// replaces the earlier callbacks.
	/// </summary>
	private static UnityEngine.Events.UnityAction _confirmedAction = null;
	private static UnityEngine.Events.UnityAction _secondaryAction = null;
	private static UnityEngine.Events.UnityAction _cancelledAction = null;

	/// <summary>
	/// Single hides both the confirm and secondary buttons, Double shows confirm, and Tripple shows
	/// confirm and secondary.
	/// </summary>
	private enum MessageBoxType {
		Single,
		Double,
		Tripple
	}

	private static UIMessageBox _instance;

    [SerializeField] private UILabel _titleLabel;
    [SerializeField] private UILabel _contentLabel;
    [SerializeField] private GameObject _confirmButtonGO;
    [SerializeField] private GameObject _secondaryButtonGO;
    [SerializeField] private UILabel _confirmLabel;
    [SerializeField] private UILabel _secondaryLabel;

    private void Awake() {
        _instance = this;
    }

	private void ToggleMessageBox(bool isShown = true, MessageBoxType mType = MessageBoxType.Double) {
		Toggle(isShown);
		MyPet.ai.TogglePausePet(isShown);
		// Button visibility is set on every call, including when the box is being hidden.
		_confirmButtonGO.SetActive(mType == MessageBoxType.Double || mType == MessageBoxType.Tripple);
		_secondaryButtonGO.SetActive(mType == MessageBoxType.Tripple);
		Vector3 vpos = _confirmButtonGO.transform.localPosition;
		// In the three-button layout the confirm button moves to x = 100, presumably to leave room
		// for the secondary button. Otherwise it is centred at x = 0. Its y is kept and its z is
		// reset to 0.
		_confirmButtonGO.transform.localPosition = new Vector3((mType == MessageBoxType.Tripple ? 100 : 0), vpos.y, 0);

        // Pausing and resuming happen as a pair with each show and each hide.
        if(isShown) {
            TimeManager.PauseTime();
        } else {
            TimeManager.ResumeTime();
        }
	}

	/*=========================
	 DoShow
	 * ========================*/

	public static void DoShow(string title, string content, UnityEngine.Events.UnityAction confirmCallBack, UnityEngine.Events.UnityAction cancelCallBack) {
        // Uses "OK" as the confirm text and no secondary button, so a null confirmCallBack gives
        // the Single layout.
        DoShow(title, content, confirmCallBack, "OK", null, string.Empty, cancelCallBack);
	}

    public static void DoShow(string title, string content,
        UnityEngine.Events.UnityAction confirmCallback = null,
        string confirmText = "OK",
        UnityEngine.Events.UnityAction secondaryCallback = null,
        string secondaryText = "",
        UnityEngine.Events.UnityAction cancelCallback = null
        ) {
		_instance._titleLabel.text = title;
		_instance._contentLabel.text = content;
		_instance._confirmLabel.text = confirmText;
		_instance._secondaryLabel.text = secondaryText;

		_confirmedAction = confirmCallback;
		_cancelledAction = cancelCallback;
        _secondaryAction = secondaryCallback;
        
        // A secondary callback forces three buttons even when confirmCallback is null. Otherwise
        // the box is Double only when a confirm callback exists, so DoShow("t", "c") opens Single.
        if(secondaryCallback != null) {
            _instance.ToggleMessageBox(true, MessageBoxType.Tripple);    
        } else {
            _instance.ToggleMessageBox(true, confirmCallback == null ? MessageBoxType.Single : MessageBoxType.Double);    
        }
    }

	public static void DoShowNotification(string bodyText, UnityEngine.Events.UnityAction confirmCallback = null) {
        // The layout is Single without a callback and Double with one.
        DoShow(LocalizeUtils.Localize("Reminder"), bodyText, confirmCallback, "OK");
    }

	public static void DoShowNotEnoughMoney(Cost cost, UnityEngine.Events.UnityAction confirmCallback = null, UnityEngine.Events.UnityAction cancelCallback = null) {
        // The title joins the enum name onto the text, for example "Not enough Coin".
        _instance._titleLabel.text = "Not enough " + cost.currencyType;

        if(cost.currencyType == CurrencyType.Coin) {
			_instance._contentLabel.text = LocalizeUtils.Localize("Buy more [Poop] ?");
        } else {
			_instance._contentLabel.text = LocalizeUtils.Localize("You need {0}", cost.ToUIString());
        }

        // Without a callback, confirming jumps to the coin shop through
        // ShopManager.CenterOnCoinShop.
        if(confirmCallback == null) {
            confirmCallback = new UnityEngine.Events.UnityAction(ShopManager.CenterOnCoinShop);
        }

        _confirmedAction = confirmCallback;
        _cancelledAction = cancelCallback;

		_instance.ToggleMessageBox(true, MessageBoxType.Double);
	}

	public static void DoShownConfirmPurchase(string content, Cost cost, UnityEngine.Events.UnityAction confirmCallback = null, UnityEngine.Events.UnityAction cancelCallback = null) {
		_instance._titleLabel.text = LocalizeUtils.Localize("Confirmation");
        // The content is localized with the item text and the cost string in the two placeholders.
        _instance._contentLabel.text = LocalizeUtils.Localize("{0} for {1}?", content, cost.ToUIString());

        _confirmedAction = confirmCallback;
        _cancelledAction = cancelCallback;

		_instance.ToggleMessageBox(true, MessageBoxType.Double);
    }

    /*=========================
	 PreOnClick
	 * ========================*/

    public void OnCancelClick() {
        // The box is hidden before the callback runs, so a callback that opens another box is not
        // closed straight away.
        ToggleMessageBox(false);

        if(_cancelledAction != null)
            _cancelledAction();
    }

    public void OnSecondaryClick() {
        ToggleMessageBox(false);

        if(_secondaryAction != null)
            _secondaryAction();
    }

    public void OnConfirmClick() {
        ToggleMessageBox(false);

        // Only the stored action runs. The fields are not cleared, so they persist until the next
        // show replaces them.
        if(_confirmedAction != null)
            _confirmedAction();
    }
}
