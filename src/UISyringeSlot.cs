/*
 * Shows one inventory slot in one of three states: holding a syringe, empty, or locked. It also
 * handles clicks on the slot and its buttons. InitSlot clears preview models and renames the
 * GameObject with a code letter, keeping the third '_' part of its old name. For a held syringe it
 * builds the prefab preview in the matching holders and sets colours and the charge display.
 * OnClick hides the previous slot's buttons, records this slot as lastSelected, then shows
 * sub-buttons, offers the shop, or offers a paid unlock.
 */
using UnityEngine;

public class UISyringeSlot : MonoBehaviour, IUISlot
{
	public UILabel nameLabel;
	public GameObject iconGO;
	public UISprite lockSprite;
	public GameObject chargeCounterGO;
	public GameObject infinityGO;
	public UILabel chargeCountLabel;
	public UISprite borderSprite;
	public SpriteRenderer fillSR;
	public GameObject newIconGO;
	public GameObject head1HolderGO;
	public GameObject head2HolderGO;
	public GameObject wing1HolderGO;
	public GameObject wing2HolderGO;
	public GameObject leg1HolderGO;
	public GameObject leg2HolderGO;
	public GameObject limbHolderGO;
	public GameObject primaryButtonGO;
	public GameObject button1GO;
	public UILabel button1ValueLabel;
	public GameObject button2GO;
	public UILabel button2TextLabel;
	public UILabel button2ValueLabel;
	private MutationData _mutation;
	private bool _hasInit;

	/// <summary>
	/// Shared by all slots, so a click can close another slot's buttons; ConfirmSellSingle and
	/// ConfirmSellAll read the syringe from here.
	/// </summary>
	public static UISyringeSlot lastSelected { get; private set; }

	public Syringe syringe { get; private set; }

	public SlotState slotState { get; private set; }

	public bool hasSyringe { get { return syringe != null; } }

	/// <summary>
	/// Reads the lock sprite's visibility rather than slotState.
	/// </summary>
	public bool isLocked { get { return lockSprite.gameObject.activeSelf; } }

	private bool _isAvailable { get { return syringe != null; } }

	private void OnEnable()
	{
		if (_hasInit)
			return;

		_hasInit = true;
	}

	public void InitSlot(Syringe item = null, bool isLocked = false)
	{
		syringe = item;
		newIconGO.SetActive(false);

		// Each holder loses at most its first child, and Unity's Destroy takes effect at the end
		// of the frame.
		DestroyChild(head1HolderGO.transform);
		DestroyChild(head2HolderGO.transform);

		DestroyChild(wing1HolderGO.transform);
		DestroyChild(wing2HolderGO.transform);

		DestroyChild(leg1HolderGO.transform);
		DestroyChild(leg2HolderGO.transform);

		DestroyChild(limbHolderGO.transform);

		if (syringe != null)
		{
			nameLabel.text = item.name;

			slotState = SlotState.Taken;

			lockSprite.gameObject.SetActive(false);

			// Rare maps to A at scale 4, uncommon to B at scale 3, and common or unlisted to C,
			// with common scaled 2.5.
			string mutationIdPrefix = "C";
			switch (syringe.rarity)
			{
				case Rarity.Rare:
					mutationIdPrefix = "A";
					iconGO.transform.localScale = Vector3.one * 4;
					break;
				case Rarity.Uncommon:
					mutationIdPrefix = "B";
					iconGO.transform.localScale = Vector3.one * 3;
					break;
				case Rarity.Common:
					mutationIdPrefix = "C";
					iconGO.transform.localScale = Vector3.one * 2.5f;
					break;
			}

			// The name needs at least three '_' parts: "SyringeSlot_C_5" holding a rare becomes
			// "SyringeSlot_A_5".
			string[] prevNameSplit = StringUtils.GetStringArrayBy(name, '_');
			string id = prevNameSplit[2];
			name = string.Format("SyringeSlot_{0}_{1}", mutationIdPrefix, id);

			ToggleMutationType(syringe.mutationType, syringe.mutationData.prefab);
			fillSR.color = SyringeManager.SpeciesToColor(syringe.mutationSpecies);
			borderSprite.color = SyringeManager.RarityToColor(syringe.rarity);

			ToggleChargeCounter(true);
			// A charge of 999 or more shows the infinity object instead of a count.
			if (syringe.charge >= 999)
			{
				chargeCountLabel.gameObject.SetActive(false);
				infinityGO.SetActive(true);
			}
			else
			{
				chargeCountLabel.gameObject.SetActive(true);
				infinityGO.SetActive(false);

				chargeCountLabel.text = "x" + syringe.charge.ToString();
			}
		}
		else
		{
			if (syringe == null && isLocked == false)
			{
				string[] prevNameSplit = StringUtils.GetStringArrayBy(name, '_');
				string id = prevNameSplit[2];
				// Empty slots take the letter Y; locked slots keep their previous name.
				name = "SyringeSlot_Y_" + id;

				slotState = SlotState.Empty;

				nameLabel.text = "EMPTY";

				borderSprite.color = new Color(0.62352941176f, 0.62352941176f, 0.62352941176f);

				lockSprite.gameObject.SetActive(false);

				ToggleChargeCounter(false);

				iconGO.SetActive(false);

				HideMutationIcons();
			}
			else
			{
				// Reached when isLocked is passed as true with no syringe.
				slotState = SlotState.Locked;

				nameLabel.text = "UNLOCK";

				borderSprite.color = new Color(0.62352941176f, 0.62352941176f, 0.62352941176f);

				lockSprite.gameObject.SetActive(true);

				ToggleChargeCounter(false);
				
				iconGO.SetActive(false);

				HideMutationIcons();
			}
		}
	}

	private void ToggleMutationType(MutationType mt, GameObject prefab)
	{
		HideMutationIcons();
		iconGO.SetActive(true);

		switch (mt)
		{
			case MutationType.Head:
				head1HolderGO.SetActive(true);
				head2HolderGO.SetActive(true);
				LoadAndAttachBodyPart(head1HolderGO, prefab);
				LoadAndAttachBodyPart(head2HolderGO, prefab);
				break;
			case MutationType.Wing:
				wing1HolderGO.SetActive(true);
				wing2HolderGO.SetActive(true);
				LoadAndAttachBodyPart(wing1HolderGO, prefab);
				LoadAndAttachBodyPart(wing2HolderGO, prefab);
				break;
			case MutationType.Leg:
				leg1HolderGO.SetActive(true);
				leg2HolderGO.SetActive(true);
				LoadAndAttachBodyPart(leg1HolderGO, prefab);
				LoadAndAttachBodyPart(leg2HolderGO, prefab);
				break;
			case MutationType.Limb:
				limbHolderGO.SetActive(true);
				LoadAndAttachBodyPart(limbHolderGO, prefab);
				break;
		}
	}

	private void DestroyChild(Transform parent)
	{
		if (parent.childCount > 0)
		{
			Transform child = parent.GetChild(0);
			if (child != null)
				Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Adds a prefab copy under the holder, strips its MutationAnimController and Animation, and
	/// moves the copy and all its children to the UI layer.
	/// </summary>
	private void LoadAndAttachBodyPart(GameObject parent, GameObject prefab)
	{
		GameObject go = NGUITools.AddChild(parent, prefab);

		MutationAnimController mac = go.GetComponent<MutationAnimController>();
		if (mac != null)
			Destroy(mac);

		Animation animation = go.GetComponent<Animation>();
		if (animation != null)
			Destroy(animation);

		Transform[] transforms = go.GetComponentsInChildren<Transform>();
		foreach (Transform t in transforms)
		{
			t.gameObject.layer = LayerMask.NameToLayer("UI");
		}
	}

	private void HideMutationIcons()
	{
		head1HolderGO.SetActive(false);
		head2HolderGO.SetActive(false);
		wing1HolderGO.SetActive(false);
		wing2HolderGO.SetActive(false);
		leg1HolderGO.SetActive(false);
		leg2HolderGO.SetActive(false);
		limbHolderGO.SetActive(false);
	}

	private void ToggleChargeCounter(bool show = true)
	{
		if (chargeCounterGO != null)
			chargeCounterGO.SetActive(show);
	}

	public void UpdateChargeCounter()
	{
		// Charges of 999 or more show "x*".
		chargeCountLabel.text = string.Format("x{0}", syringe.charge >= 999 ? "*" : syringe.charge.ToString());
	}

	public void ToggleSubButtons(bool show = true)
	{
		// Unity's overloaded == makes this true for a destroyed component, so calls from a stale
		// reference do nothing.
		if (this == null)
			return;

		primaryButtonGO.SetActive(show);

		if (syringe == null)
			return;

		bool hasOverflowSyringe = SyringeManager.overflowSyringe != null;

		// The primary button shows only when show is true and no overflow syringe is waiting.
		primaryButtonGO.SetActive(show && !hasOverflowSyringe ? show : false);
		button1GO.SetActive(false);
		// Selling is offered for a finite charge of at least 1, or whenever an overflow syringe
		// waits. In the overflow case the sell button takes the primary button's spot; otherwise
		// it sits at a fixed height.
		if ((syringe.charge >= 1 && syringe.charge < 999) || hasOverflowSyringe)
		{
			float yPos = hasOverflowSyringe ? primaryButtonGO.transform.localPosition.y : -70.4f;
			button2GO.transform.localPosition = new Vector3(0, yPos, 0);
			
			button2GO.SetActive(show);
			button2TextLabel.text = string.Format("SELL X {0}", syringe.charge);
			button2ValueLabel.text = syringe.sellValue.value.ToString();
		}
		else
			button2GO.SetActive(false);
	}

	public void OnClick()
	{
		// Only a previously selected slot in the Taken state has sub-buttons to hide.
		if (lastSelected != null && lastSelected != this && lastSelected.slotState == SlotState.Taken)
			lastSelected.ToggleSubButtons(false); // Don't show other slot's buttons

		lastSelected = this;

		switch (slotState)
		{
			case SlotState.Taken:
				ToggleSubButtons();
				break;
			case SlotState.Empty:
				UIMessageBox.DoShow(LocalizeUtils.Localize("Buy Syringe"), LocalizeUtils.Localize("Buy some more Syringe?"), ShopManager.CenterOnSyringeShop, "OK");
				break;
			default:
				// Locked slots, or any other state, offer an unlock at a fixed coin cost.
				UIMessageBox.DoShownConfirmPurchase("Unlock", new Cost(CurrencyType.Coin, Constants.SYRINGE_UNLOCK_COST), ShopManager.BuyLockSyringeSlot);
				break;
		}
	}

	public void OnUseClick()
	{
		// The syringe is used only if the pet can still mutate and the pending mutation limit is
		// not reached.
		if (!MutationManager.mutatable)
		{
			UIMessageBox.DoShow(LocalizeUtils.Localize("Warning"), LocalizeUtils.Localize("Pet has reached maximum mutation!\nEvolve your pet to add more mutations."), null, "OK", null, string.Empty, null);
			return;
		}

		if (MutationManager.hasReachedMaxMutationSeed)
		{
			UIMessageBox.DoShow(LocalizeUtils.Localize("Warning"),
							LocalizeUtils.Localize("Currently you are only allowed {0} pending {1}",
												   MutationManager.currentMaxMutationSeed,
												   LocalizeUtils.LocalizePlural("mutation", MutationManager.currentMaxMutationSeed)),
							null, "OK", null, string.Empty, null);
			return;
		}

		UseSyrine();
		ToggleSubButtons(false);
	}

	public void OnSellSingleClick()
	{
		UIMessageBox.DoShownConfirmPurchase("Sell", syringe.sellSingleValue, ConfirmSellSingle);
		ToggleSubButtons(false);
	}

	public void OnSellAllClick()
	{
		UIMessageBox.DoShownConfirmPurchase("Sell", syringe.sellValue, ConfirmSellAll);
		ToggleSubButtons(false);
	}

	private void UseSyrine()
	{
		HighlightSelectedSyringe(this);
		UISyringes.ChangeState(SyringeMode.Menu);
		UISyringes.Action();
	}

	/// <summary>
	/// Pays the single price, then spends one charge, which removes the syringe when it reaches 0.
	/// </summary>
	private void ConfirmSellSingle()
	{
		if (lastSelected == null)
			return;

		MoneyManager.AddCoins((int)syringe.sellSingleValue.value, false);

		SyringeManager.ConsumeSyringe(lastSelected.syringe);
	}

	/// <summary>
	/// Pays for the whole stack and removes it, then retries the queued overflow syringe for the
	/// slot now free.
	/// </summary>
	private void ConfirmSellAll()
	{
		MoneyManager.AddCoins((int)syringe.sellValue.value, false);

		SyringeManager.RemoveSyringe(lastSelected.syringe);

		SyringeManager.AddOverflowSyringe();
	}

	public static void HighlightSelectedSyringe(UISyringeSlot slot)
	{
		slot.ChooseSyringe();
	}

	private void ChooseSyringe()
	{
		SyringeController.instance.SetSyringe(syringe);
	}

	public void UnlockSlot()
	{
		InitSlot();
	}

	/// <summary>
	/// Does nothing on a slot without a syringe.
	/// </summary>
	public void UseSyringe()
	{
		if (!_isAvailable)
			return;

		SyringeSystem.instance.ChoosedSyringe();
	}
}
