/*
 * Shows one upgrade's name, next-level cost and progress bar, and forwards presses to
 * UpgradeManager. Every slot listens for completed upgrades but refreshes only when its own type
 * matches the current upgrade.
 */
using UnityEngine;

public class UIUpgradeSlot : MonoBehaviour {

  public UILabel priceLabel;
  public UILabel nameLabel;
  public UISprite iconSprite;
  public UISprite barSprite;
  public UISprite buttonSprite;

  private UpgradeData _upgradeData;

  private void OnEnable() {
    UpgradeManager.upgradeCompletedEvent += CheckUpdate;
  }

  private void OnDisable() {
    UpgradeManager.upgradeCompletedEvent -= CheckUpdate;
  }

  public void Set(UpgradeData data) {
    _upgradeData = data;

    UpgradeType type = _upgradeData.upgradeType;
    int currentLevel = PetData.GetUpgradeLevel(type);

    // The price shown is the cost for the player's current upgrade level.
    Cost cost = _upgradeData.UpgradeCost(currentLevel);
    priceLabel.text = cost.ToUIString();

    // With current level 3 of maxLevel 5 the bar fills to 0.6. At level 5 the ratio reaches 1,
    // which hides the button and the price.
    float percentToMax = (float)currentLevel / (float)_upgradeData.maxLevel;
    if (percentToMax >= 1f) {
      buttonSprite.gameObject.SetActive(false);
      priceLabel.gameObject.SetActive(false);
    } else {
      buttonSprite.gameObject.SetActive(true);
      priceLabel.gameObject.SetActive(true);
    }

    nameLabel.text = type.ToString();
    barSprite.fillAmount = percentToMax;
  }

  private void CheckUpdate() {
    if (_upgradeData == null || UpgradeManager.currentUpgradeData == null) {
      return;
    }

    // Any other slot ignores the event, since only the current upgrade's level changed.
    if (_upgradeData.upgradeType == UpgradeManager.currentUpgradeData.upgradeType) {
      Set(_upgradeData);
    }
  }

  public void DoUpgrade() {
    UpgradeManager.DoUpgrade(_upgradeData);
  }

}
