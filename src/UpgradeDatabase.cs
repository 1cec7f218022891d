/*
 * Keeps a static list of UpgradeData filled after the base Database reads its items. Lookups by
 * upgrade type search that list linearly.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeDatabase : Database<UpgradeData> {

  public static List<UpgradeData> upgrades = new List<UpgradeData>();
  
  protected override void PostDatabaseRead() {
    // Assigning the list reference means upgrades shares the same list as _items.
    upgrades = _items;
  }

  /// <summary>
  /// Returns the first entry with a matching type, or logs and returns null.
  /// </summary>
  public static UpgradeData GetUpgradeData(UpgradeType upgradeType) {
    foreach(UpgradeData data in upgrades) {
      if (data.upgradeType == upgradeType) {
        return data;
      }
    }

    Debug.LogFormat("UpgradeDatabase:GetUpgradeData - Invalid upgradeType={0}", upgradeType);
    return null;
  }

  /// <summary>
  /// An unknown type gives a Cost parsed from "0-C" rather than null, so callers always receive a
  /// Cost.
  /// </summary>
  public static Cost GetUpgradeCost(UpgradeType upgradeType, int level) {
    foreach(UpgradeData data in upgrades) {
      if (upgradeType == data.upgradeType) {
        return data.UpgradeCost(level);
      }
    }

    Debug.LogFormat("UpgradeDatabase:GetUpgradeData - Invalid upgradeType={0}", upgradeType);
    return new Cost("0-C");
  }
}
