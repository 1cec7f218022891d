/*
 * Keeps a grid of countdown slots in step with the mutation, evolution and skinner-boost timers by
 * subscribing to their managers' events while enabled. A mutation slot is created and destroyed
 * per seed, while the evolution and skinner slots are fixed objects switched on and off. All slots
 * hide when the pet is dying and show again on revive or on a pause toggle. Start asks the
 * managers to fire their started events so timers already running get slots.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UITimedSlots : MonoBehaviour {
  [SerializeField]
  private UIGrid _itemGrid;

  [SerializeField]
  private GameObject _mutationSlotPrefabGO;

  [SerializeField]
  private UIEvolutionTimedSlot _evolutionSlot;

  [SerializeField]
  private UISkinnerTimedSlot _skinnerSlot;

  /// <summary>
  /// Filled lazily from _evolutionSlot by the first method that needs it.
  /// </summary>
  private GameObject _evoTimedSlotGO;

  /// <summary>
  /// Holds one entry per mutation seed reported by newMutationAddedEvent, matched later with ==.
  /// </summary>
  private List<UIMutionTimedSlot> _mutationItemSlots = new List<UIMutionTimedSlot>();

  private void OnEnable() {
    MutationManager.newMutationAddedEvent += AddMutationSlot;
    MutationManager.mutationUpdatedEvent += UpdateMutationSlot;
    MutationManager.mutationCompletedEvent += DestroyMutationSlot;

    LevelManager.evolutionStartedEvent +=  ActivateEvolutionSlot;
    LevelManager.evolutionUpdateEvent +=  UpdateEvolutionSlot;
    LevelManager.evolutionEndedEvent +=  DisableEvolutionSlot;

    SkinnerManager.boostStartedEvent +=  ActivateSkinnerBoostSlot;
    SkinnerManager.boostUpdatedEvent +=  UpdateSkinnerboostSlot;
    SkinnerManager.boostEndedEvent +=  DisableSkinnerboostSlot;

    StateManager.stateChangedEvent += CheckToggleTimedSlots;
    PetAI.pauseToggledEvent += ToggleTimeSlots;
  }

  private void Start() {
    // Start runs after OnEnable has subscribed, so ActivateEvolutionSlot and
    // ActivateSkinnerBoostSlot receive these events.
    LevelManager.FireEvolutionStartedEvent();
    SkinnerManager.FireBoostStartedEvent();
  }

  private void OnDisable() {
    MutationManager.newMutationAddedEvent -= AddMutationSlot;
    MutationManager.mutationUpdatedEvent -= UpdateMutationSlot;
    MutationManager.mutationCompletedEvent -= DestroyMutationSlot;

    LevelManager.evolutionStartedEvent -= ActivateEvolutionSlot;
    LevelManager.evolutionUpdateEvent -= UpdateEvolutionSlot;
    LevelManager.evolutionEndedEvent -= DisableEvolutionSlot;

    SkinnerManager.boostStartedEvent -= ActivateSkinnerBoostSlot;
    SkinnerManager.boostUpdatedEvent -= UpdateSkinnerboostSlot;
    SkinnerManager.boostEndedEvent -= DisableSkinnerboostSlot;

    StateManager.stateChangedEvent -= CheckToggleTimedSlots;
    PetAI.pauseToggledEvent -= ToggleTimeSlots;
  }

  /// <summary>
  /// Driven by PetAI's pause event: true shows the slots and false hides them.
  /// </summary>
  private void ToggleTimeSlots(bool show = true) {
    if (show) {
      ShowTimedSlots();
    } else {
      HideTimedSlots();
    }
  }
  

  /// <summary>
  /// States other than Dying and Revive leave the slots unchanged.
  /// </summary>
  private void CheckToggleTimedSlots(State state){
    if (state == State.Dying) {
      HideTimedSlots();
    } else if (state == State.Revive){
      ShowTimedSlots();
    } 
  }


  private void HideTimedSlots() {
    ToggleMutationSlots(false);
    ToggleEvolutionSlot(false);
    ToggleSkinnerSlot(false);
  }

  /// <summary>
  /// Every mutation slot is shown. The evolution and skinner slots show only if their managers
  /// report an active timer.
  /// </summary>
  private void ShowTimedSlots() {
    ToggleMutationSlots();
    ToggleEvolutionSlot();
    ToggleSkinnerSlot();    
  }

  private void ToggleMutationSlots(bool show = true) {
    foreach(UIMutionTimedSlot uims in _mutationItemSlots) {
      uims.gameObject.SetActive(show);
    }

    // repositionNow makes the grid lay out its children again after a visibility change.
    _itemGrid.repositionNow = true;
  }

  private void AddMutationSlot(MutationSeed mutationSeed, TimeSpan timeSpan) {
    GameObject itemGO = NGUITools.AddChild(_itemGrid.gameObject, _mutationSlotPrefabGO);
    UIMutionTimedSlot itemSlot = itemGO.GetComponent<UIMutionTimedSlot>();
    // If the prefab lacks the slot component, the seed gets no tracked slot, so later updates and
    // completion for it are ignored.
    if (itemSlot == null) {
      return;
    }

    itemSlot.Init(mutationSeed, timeSpan);
    _mutationItemSlots.Add(itemSlot);
    _itemGrid.repositionNow = true;
  }

  private void UpdateMutationSlot(MutationSeed mutationSeedData, TimeSpan timeSpan) {
    UIMutionTimedSlot slot = GetMutationSlotByData(mutationSeedData);
    if (slot == null) {
      return;
    }

    slot.UpdateInfo(timeSpan);
  }

  /// <summary>
  /// The slot is removed from the list before its object is destroyed, so lookups never return a
  /// destroyed slot.
  /// </summary>
  private void DestroyMutationSlot(MutationSeed mutationSeedData) {
    UIMutionTimedSlot slot = GetMutationSlotByData(mutationSeedData);
    if (slot == null) {
      return;
    }

    _mutationItemSlots.Remove(slot);
    Destroy(slot.gameObject);
    _itemGrid.repositionNow = true;
  }

  private UIMutionTimedSlot GetMutationSlotByData(MutationSeed mutationSeedData) {
    // Linear search that returns the first slot whose seed equals the given one, or null.
    for(int i = 0; i < _mutationItemSlots.Count; i++) {
      UIMutionTimedSlot slot = _mutationItemSlots[i];
      if (slot.mutationSeed == mutationSeedData) {
        return slot;
      }
    }

    return null;
  }

  private void ActivateEvolutionSlot(EvolutionData evoData, TimeSpan timeSpan) {
    if (_evoTimedSlotGO == null) {
      _evoTimedSlotGO = _evolutionSlot.gameObject;
    }

    _evoTimedSlotGO.SetActive(true);
    _evolutionSlot.Init(evoData, timeSpan);
    _itemGrid.repositionNow = true;
  }

  private void UpdateEvolutionSlot(TimeSpan timeSpan) {
    _evolutionSlot.UpdateInfo(timeSpan);
  }

  private void DisableEvolutionSlot() {
    _evolutionSlot.gameObject.SetActive(false);
    _itemGrid.repositionNow = true;
  }


  /// <summary>
  /// Hiding always applies. Showing is skipped unless an evolution is scheduled.
  /// </summary>
  private void ToggleEvolutionSlot(bool isShown = true) {
    // don't show evo slot when we're not scheduled for it
    if (isShown && !LevelManager.scheduledForEvolution) {
      return;
    }

    if (_evoTimedSlotGO == null) {
      _evoTimedSlotGO = _evolutionSlot.gameObject;
    }

    _evoTimedSlotGO.SetActive(isShown);
    _itemGrid.repositionNow = true;
  }


  private void ActivateSkinnerBoostSlot(TimeSpan timeSpan) {
    _skinnerSlot.gameObject.SetActive(true);
    _skinnerSlot.Init(timeSpan);
    _itemGrid.repositionNow = true;
  }

  private void UpdateSkinnerboostSlot(TimeSpan timeSpan) {
    _skinnerSlot.UpdateInfo(timeSpan);
  }

  private void DisableSkinnerboostSlot() {
    _skinnerSlot.gameObject.SetActive(false);
    _itemGrid.repositionNow = true;
  }

  /// <summary>
  /// As with the evolution slot, hiding always applies, but showing needs an active skinner boost.
  /// </summary>
  private void ToggleSkinnerSlot(bool show = true) {
    // show will be true on boot, but we check to see if the skinner boost has been set
  if (show && !SkinnerManager.boostedSkinner) {
    return;
  }

    _skinnerSlot.gameObject.SetActive(show);
    _itemGrid.repositionNow = true;
  }
}
