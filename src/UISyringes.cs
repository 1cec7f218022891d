/*
 * Runs the syringe inventory panel, which keeps grid slots in three lists. SyringeManager events
 * add syringes and slots, clear the last selected slot and refresh charges. Static calls show or
 * hide the panel in a mode that decides what choosing a slot does. Showing pauses time and the
 * pet, resets the grid, centers on its second child and moves the panel to its origin. Hiding
 * reverses this, but first asks to throw away any overflow syringe.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UISyringes : UIStorage {
	#region Constants

	#endregion

	#region Fields

	public UIScrollView scrollView;
	public UICenterOnChild centerOnChild;
	public UILabel descLabel;

	public GameObject hideButtonGO;

	private static UISyringes _instance;
	private static SyringeMode _mode;
	
	private Transform _myTF;
	/// <summary>
	/// _slots holds every slot created, in creation order; _unlockedSlots holds unlocked slots
	/// without a syringe; _lockedSlots holds locked slots not yet unlocked or filled.
	/// </summary>
	private List<UISyringeSlot> _slots = new List<UISyringeSlot>();
	private List<UISyringeSlot> _unlockedSlots = new List<UISyringeSlot>();
	private List<UISyringeSlot> _lockedSlots = new List<UISyringeSlot>();
	#endregion

	#region Class methods

	/// <summary>
	/// Counts every created slot, filled or empty; it is 0 until an instance has run Awake.
	/// </summary>
	public static int slotCount {
		get {
			return _instance == null ? 0 : _instance._slots.Count;
		}
	}

    public static bool isInstanceShown
    {
        get { return _instance == null ? false : _instance.isShown; }
    }

	#endregion

	#region Instance methods

	#region Unity

	void Awake() {
		// The static methods below all go through this reference, so they need an instance that
		// has run Awake.
		_instance = this;
	}

	void OnEnable() {
		SyringeManager.syringeAddedEvent += AddItem;
		SyringeManager.unlockedSlotsAddedEvent += AddUnlockedSlots;
		SyringeManager.lockedSlotsAddedEvent += AddLockedSlots;

		SyringeManager.syringeSlotRemovedEvent += RemoveLastSelectedSlot;
		SyringeManager.syringeUpdateEvent += UpdateSyringeSlot;
		RepositionGrid();
	}

	void Start() {
		// AddUnlockedSlots creates any locked slots it needs through GetLockedSlot, so unlocked
		// slots are made first and the locked ones follow; owned syringes then fill free slots in
		// list order.
		AddUnlockedSlots(SyringeManager.unlockedSlotCount);
		AddLockedSlots(SyringeManager.lockedSlotCount);
		foreach (Syringe syringe in SyringeManager.ownedSyringes) {
			AddItem(syringe);
		}
	}

	void OnDisable() {
		SyringeManager.syringeAddedEvent -= AddItem;
		SyringeManager.unlockedSlotsAddedEvent -= AddUnlockedSlots;
		SyringeManager.lockedSlotsAddedEvent -= AddLockedSlots;

		SyringeManager.syringeSlotRemovedEvent -= RemoveLastSelectedSlot;
		SyringeManager.syringeUpdateEvent -= UpdateSyringeSlot;

	}
	#endregion

	#region Init


	
	void UnlimitedSlots() {
		AddUnlockedSlots(_lockedSlots.Count);
		_lockedSlots.Clear();
	}

	/// <summary>
	/// Fills the first empty unlocked slot; with none left the syringe goes into a locked slot,
	/// creating one if needed, which then leaves the locked list.
	/// </summary>
	void AddItem(Syringe syringe) {
		UISyringeSlot slot = GetUnlockedSlot();
		if (slot == null) {
			UISyringeSlot lockedSlot = GetLockedSlot();
			lockedSlot.InitSlot(syringe, false);
			_lockedSlots.Remove(lockedSlot);
		} else {
			slot.InitSlot(syringe, false);
			_unlockedSlots.Remove(slot);
		}

		RepositionGrid();
	}

	void AddUnlockedSlots(int count = 1) {
		for(int i = 0;i<count;i++) {
			UISyringeSlot lockedSlot = GetLockedSlot();
			// Each unlock converts the first locked slot, and GetLockedSlot creates one first when
			// the list is empty, so count may exceed the locked slots that exist.
			lockedSlot.UnlockSlot();
			_lockedSlots.Remove(lockedSlot);
			_unlockedSlots.Add(lockedSlot);
		}
		RepositionGrid();
	}

	void UpdateSyringeSlot(Syringe syringe) {
		foreach (var slot in _slots) {
			if (slot.syringe == null) continue;

			if (slot.syringe == syringe && !SyringeManager.ownedSyringes.Contains(syringe)) {
				// A syringe the cloud's save no longer holds leaves its slot empty.
				slot.InitSlot(null, false);
				_unlockedSlots.Add(slot);
				RepositionGrid();
				break;
			}
			if (slot.syringe == syringe) {
				slot.UpdateChargeCounter();
				break;
			}
		}
	}

	void RemoveLastSelectedSlot() {
		if (UISyringeSlot.lastSelected == null) {
			return;
		}

		// The cleared slot is appended to the free list, so it is filled after any slots that were
		// already free.
		UISyringeSlot.lastSelected.InitSlot(null, false);
		_unlockedSlots.Add(UISyringeSlot.lastSelected);

		RepositionGrid();
	}

	void AddLockedSlots(int count = 1) {
		for(int i = 0;i < count;i++) {
			var slot = NGUITools.AddChild(grid.gameObject, prefab).GetComponent<UISyringeSlot>();
			slot.InitSlot(null, true);
			AddSlot(slot);
			_lockedSlots.Add(slot);
		}

		RepositionGrid();
	}


	void AddSlot(UISyringeSlot slot) {
		// D2 pads the count to two digits, so the eighth slot is named SyringeSlot_Z_07 and names
		// sort in creation order up to 100 slots.
		slot.name = "SyringeSlot_Z_" + _slots.Count.ToString("D2");
		_slots.Add(slot);
	}

	UISyringeSlot GetUnlockedSlot() {
		// In unlimited mode a slot is unlocked whenever one or none is free, so the list is never
		// empty when read; otherwise an empty list returns null and AddItem falls back to a locked
		// slot.
		if (_unlockedSlots.Count <= 1 && ShopManager.isUnlimited) {
			AddUnlockedSlots(1);
		}
		else if (_unlockedSlots.Count <= 0) {
			Debug.Log("UISyringes:GetUnlockedSlot - _unlockedSlots.Count=0");
			return null;
		}
		return _unlockedSlots[0];
	}

	UISyringeSlot GetLockedSlot() {
		if (_lockedSlots.Count <= 0) {
			// AddLockedSlots appends the new slot, so index 0 is that slot when the list was
			// empty.
			AddLockedSlots(1);
		}
		return _lockedSlots[0];
	}

	void ToggleHideButton(bool isShown = true) {
		// In Use mode the hide button is always hidden, whatever the caller passes.
		if (_mode == SyringeMode.Use) isShown = false;
		hideButtonGO.SetActive(isShown);
		
	}
	#endregion

	#region ALL METHODS
	public static void ChangeState(SyringeMode sm) {
		_mode = sm;
	}
	#endregion

	#region Update UI
	void RepositionGrid() {
		// Sets the NGUI grid's flag so it lays out its children on its next update rather than
		// immediately.
		grid.repositionNow = true;
	}
	#endregion

	/* The syringe slot will pass back its state between use and menu state to call this */
	public static void Action() {
		// The mode set by the last DoToggle or ChangeState decides the effect: Close hides, Fuse
		// does nothing, Menu hides the menu, confirms the choice and switches to game state, and
		// Use only confirms and hides.
		switch(_mode) {
		case SyringeMode.Close:
			DoToggle(_mode);
			break;
		case SyringeMode.Fuse:
			break;	
		case SyringeMode.Menu:
			UIMenu.DoHide();
			SyringeSystem.instance.ChoosedSyringe();
			
			// Check Part In Game
			StateManager.Set(State.Game);
			DoHide();
			break;
		case SyringeMode.Use:
			// Syringe System call
			SyringeSystem.instance.ChoosedSyringe();
			DoHide();
			break;
		}
	}

	public void OnBackButtonClick() {
		DoHide();
	}

	static void DoHide() {
		// While an overflow syringe exists, the panel stays open and a message box asks to throw
		// it; ThrowSyringe is passed as the box's action, removes the first overflow and calls
		// DoHide again until none remain.
		if (SyringeManager.overflowSyringe != null) {
			UIMessageBox.DoShow(LocalizeUtils.Localize("New Syringe"), LocalizeUtils.Localize("Throw {0} Syringe?", SyringeManager.overflowSyringe.name), ThrowSyringe, "OK");
			return;
		}
		MyPet.ai.TogglePausePet(false);
		_instance.Hide();
		_instance._myTF.localPosition = new Vector3(-1000, -1000, 0);
		if (UISyringeSlot.lastSelected != null) {
			UISyringeSlot.lastSelected.ToggleSubButtons(false);
		}
		_instance.SetCurrentShownUI(false);
		TimeManager.ResumeTime();
	}

	static void ThrowSyringe() {
		SyringeManager.RemoveFirstOverflowSyringe();
		DoHide();
	}
	
	public void UpdateDescription (string t) {
		descLabel.text = t;
	}
	#region Static Methods
	
	// Syringe menu -> Show | Game -> Hide
	public static void DoToggle() {
		DoToggle(SyringeMode.Menu);
	}
	
	public static void DoToggle(SyringeMode m) {
		// Menu mode is refused during a critical game process; every other mode goes ahead.
		if (m == SyringeMode.Menu && GameManager.isCriticalProcess) return;

		MyPet.petMovement.ToggleMove(false);
		_instance.SetCurrentShownUI(true);
		
		// _myTF is only assigned here, so it is cached on the first DoToggle before the position
		// writes below.
		if (_instance._myTF == null) {
			_instance._myTF = _instance.transform;
		}
		ChangeState(m);		

		if (m == SyringeMode.Close) {
			DoHide();
		} 
		else 
        {
			_instance.Show();
            TimeManager.PauseTime();
			_instance.StartCoroutine(_instance.CenterOnChildCoroutine());
			// Pause
			MyPet.ai.TogglePausePet(true);
			
			// hide hide button
			_instance.ToggleHideButton(m != SyringeMode.Use);
			
			// reset grid
			_instance.RepositionGrid();
			
			// set local pos to 0
			_instance._myTF.localPosition = Vector3.zero;
		}
	}

	IEnumerator CenterOnChildCoroutine() {
		// The child list is read before the one-frame wait; centering targets the second child, so
		// a grid with fewer than two children is left as it is.
		List<Transform> children = grid.GetChildList();
		yield return null;
		if (children.Count <= 1 || children == null) {
			yield break;
		}

		if (centerOnChild == null) {
			// Falls back to a UICenterOnChild on the grid when none is assigned.
			centerOnChild = grid.GetComponent<UICenterOnChild>();
		}

		if (centerOnChild != null) {
			centerOnChild.CenterOn(children[1]);
		}
	}
	#endregion
}
#endregion
