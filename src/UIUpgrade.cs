/*
 * Fills a scrolling grid with one UIUpgradeSlot per UpgradeData in the database at Start. A boost
 * panel follows UpgradeManager events: it is filled and shown when an upgrade is toggled, its
 * timer label updates on each tick, and it hides when the upgrade completes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIUpgrade : MonoBehaviour {

  public GameObject boostPanelGO;

  public UIScrollView scrollView;
  public UIGrid itemGrid;
  public GameObject slotPrefab;

  public UILabel upgradeNameLabel;
  public UILabel boostTimerLabel;
  public UILabel boostCostLabel;

  private List<UIUpgradeSlot> _itemSlots = new List<UIUpgradeSlot>();

  private void OnEnable() {
    UpgradeManager.toggledEvent += SetBoostUpgradePanel;
    UpgradeManager.upgradeCompleteTimeUpdatedEvent += UpdateUpgradeTimer;
    UpgradeManager.upgradeCompletedEvent += HideBoostPanel;
  }

  private void OnDisable() {
    UpgradeManager.toggledEvent -= SetBoostUpgradePanel;
    UpgradeManager.upgradeCompleteTimeUpdatedEvent -= UpdateUpgradeTimer;
    UpgradeManager.upgradeCompletedEvent -= HideBoostPanel;
  }

  private void Start() {
    // Runs after OnEnable, so the panel events are already subscribed when the slots are built.
    foreach (UpgradeData data in DatabaseManager.GetItems<UpgradeData>()) {
      AddUpgradeData(data);
    }
  }

  public void AddUpgradeData(UpgradeData data) {
    GameObject itemGO = NGUITools.AddChild(itemGrid.gameObject, slotPrefab);
    UIUpgradeSlot slot = itemGO.GetComponent<UIUpgradeSlot>();
    // A prefab without UIUpgradeSlot still adds a child to the grid, but it is not tracked.
    if (slot != null) {
      slot.Set(data);
      _itemSlots.Add(slot);
    }

    itemGO.name = "Item";

    // The grid and scroll view reset after every addition, so building n slots resets them n
    // times.
    ResetUpgradeGrid();
  }

  private void ResetUpgradeGrid() {
    // Reposition lays out the grid at once instead of waiting for repositionNow, and ResetPosition
    // then moves the scroll view back to its start.
    itemGrid.repositionNow = true;
    itemGrid.Reposition();
    scrollView.ResetPosition();

  }

  /// <summary>
  /// Reads UpgradeManager.currentUpgradeData, so it must be set before toggledEvent fires.
  /// </summary>
  public void SetBoostUpgradePanel() {
    upgradeNameLabel.text = "Upgrading\n" + UpgradeManager.currentUpgradeData.upgradeType;
    boostCostLabel.text = UpgradeManager.currentUpgradeData.BoostCostToString();
    ToggleBoostPanel();
  }

  private void UpdateUpgradeTimer(System.TimeSpan ts) {
    boostTimerLabel.text = "Time Left \n" + DateTimeUtils.TimeSpanToString(ts);
  }

  public void BoostPressed() {
    UpgradeManager.BoostUpgrade();
  }

  /// <summary>
  /// Only hides the panel if it is currently shown.
  /// </summary>
  public void HideBoostPanel() {
    if (boostPanelGO.activeSelf) {
      ToggleBoostPanel(false);
    }
  }

  public void ToggleBoostPanel(bool isShown = true) {
    boostPanelGO.SetActive(isShown);
  }

}
