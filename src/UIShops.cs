/*
 * Runs the shop screen, which listens to ShopManager events while enabled to fill the coin, combo
 * and syringe shops and to show, hide or center on a shop. Showing pauses the pet and moves the
 * panel to its local origin; hiding unpauses the pet and moves the panel 1000 units down. The
 * arrow buttons step through _shops with wraparound through the center-on-child scroller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIShops : UIBase {
	#region Constants
	private static readonly Vector3 HIDE_POS = new Vector3(0f, -1000f, 0f);
	#endregion

	#region Fields
	[SerializeField] UICenterOnChild _centerOnChild;
	[SerializeField] UISyringeShop _syringeShop;
	[SerializeField] UIShop _coinShop;
    [SerializeField] UIShop _comboShop;

    [SerializeField] GameObject _leftArrowGO;
    [SerializeField] GameObject _rightArrowGO;
	[SerializeField] GameObject _restorePurchaseButtonGO;


	[SerializeField] UIShop[] _shops;

	#endregion

	#region Class methods
	public static bool isShopShown {get; private set;}
	#endregion

	#region Instance methods
	#region Unity
	
	void Awake() {
		// The restore-purchase button is destroyed on load, so it never appears.
		Destroy(_restorePurchaseButtonGO);
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the static events from reaching a
	/// disabled panel.
	/// </summary>
	void OnEnable() {
		ShopManager.toggledEvent += Toggle;
		ShopManager.coinShopSetupEvent += InitCoinShop;
		ShopManager.comboShopSetupEvent += InitComboShop;
		ShopManager.shopCenteredOnEvent += CenterOnShopType;
		
		ShopManager.syringeCostUpdatedEvent += UpdateSyringeCost;
	}

	void Start() {
		// OnEnable runs before Start, so any setup events these calls raise find InitCoinShop and
		// InitComboShop already attached.
		ShopManager.SetupCoinShop();
        ShopManager.SetupComboShop();
        _syringeShop.SetShopItems(ShopManager.saleSyringes);
	}

	void OnDisable() {
		ShopManager.toggledEvent -= Toggle;
		ShopManager.coinShopSetupEvent -= InitCoinShop;
        ShopManager.comboShopSetupEvent -= InitComboShop;
		ShopManager.shopCenteredOnEvent -= CenterOnShopType;

		ShopManager.syringeCostUpdatedEvent -= UpdateSyringeCost;
	}
	#endregion

	#region UI
	protected override void ToggleUI(bool isShown = true) {
		base.ToggleUI(isShown);
		MyPet.ai.TogglePausePet(isShown);
		isShopShown = isShown;
		// Hides by position: the panel stays where it is when shown and moves 1000 units below
		// when hidden.
		transform.localPosition = isShown ? Vector3.zero : HIDE_POS;
	}
	#endregion

	#region Init
	void InitCoinShop(List<ShopItem> shopItems) {
		_coinShop.SetShopItems(shopItems);
	}

    void InitComboShop(List<ShopItem> shopItems)
    {
        _comboShop.SetShopItems(shopItems);
    }

	#endregion

	#region Events
	void UpdateSyringeCost(ShopItem shopItem) {
		_syringeShop.UpdateShopItem(shopItem);
	}
	#endregion

	#region Overrides
	public override void OnHideClick() {
		ShopManager.ToggleShop(false);
	}
	#endregion

	#region Buttons
	public void OnLeftClick() {
		Scroll(ScrollDirection.Left);
	}

	public void OnRightClick() {
		Scroll(ScrollDirection.Right);
	}

	public void OnRestorePurchasClick() {
	}

	#endregion

	void Scroll(ScrollDirection scrollDir) {
		// Nothing happens until the scroller has a centered child carrying a UIShop.
		if (_centerOnChild.centeredObject == null || _shops.Length <= 0) {
			return;
		}

		var centeredShop = _centerOnChild.centeredObject.GetComponent<UIShop>();
		if (centeredShop == null) {
			return;
		}

		// With three shops, Right from index 2 wraps to 0 and Left from 0 wraps to 2; a centered
		// shop missing from _shops gives -1, so Right picks the first and Left the last.
		int currentIndex = System.Array.IndexOf(_shops, centeredShop);
		if (scrollDir == ScrollDirection.Right) {
			currentIndex++;
		}
		else if (scrollDir == ScrollDirection.Left) {
			currentIndex--;
		}

		if(currentIndex >= _shops.Length) {
			currentIndex = 0;
		} else if (currentIndex < 0) {
			currentIndex = _shops.Length - 1;
		}
		CenterOn(_shops[currentIndex].transform);
	}

	public void CenterOnShopType(ShopType shopType) {
		// Toggle with its default shows the panel, and the coroutine then centers it one frame
		// later on the first shop of the given type.
		Toggle();
		foreach (var shop in _shops) {
			if (shop.shopType == shopType) {
				StartCoroutine(CenterOnShopCoroutine(shop.transform));
				break;
			}
		}
	}

	IEnumerator CenterOnShopCoroutine(Transform tf) {
		yield return null;
		CenterOn(tf);
	}

	void CenterOn(Transform targetTF) {
		
		if (targetTF == null) {
			return;
		}

		_centerOnChild.CenterOn(targetTF);
	}
	#endregion
}
