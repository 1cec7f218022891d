using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Rewards of the distance boxes. The first reward box unlocks the skinner box; the next ones the
/// background props, one each; later ones give
/// coins for every TIER3_REQUIRED_POINTS metres travelled and a life for every
/// TIER1_REQUIRED_POINTS, and the bonus box gives a random syringe and coins for every
/// TIER2_REQUIRED_POINTS, each capped at its tier's max count. The panel shows them and they are
/// given when the player closes it.
/// </summary>
public static class RewardManager
{
    public static event UnityAction<List<RewardItem>> rewardsUpdatedEvent;
    public static event UnityAction<bool> toggledEvent;

    private const string PREF_FIRST_REWARD_UNLOCKED = "FirstRewardUnlocked";

    private static List<RewardItem> _rewardItems = new List<RewardItem>();
    private static bool _isShown;

    public static List<RewardItem> rewardItems { get { return _rewardItems; } }

    /// <summary>
    /// True until the skinner box has been won from the first reward box (or the tutorial was
    /// skipped).
    /// </summary>
    public static bool isFirstReward { get { return PlayerPrefs.GetInt(PREF_FIRST_REWARD_UNLOCKED, 0) == 0; } }

    /// <summary>
    /// The reward box was reached.
    /// </summary>
    public static void RefreshRewards()
    {
        List<RewardItem> items = new List<RewardItem>();
        if (isFirstReward)
        {
            items.Add(new RewardItem(RewardType.SkinnerUnlock, 1));
        }
        else if (PropGenerator.isUnlockable)
        {
            items.Add(new RewardItem(RewardType.Background, 1));
        }
        else
        {
            float points = MyPet.distance;
            items.Add(new RewardItem(RewardType.Poop, GetTierAmount(points, Constants.TIER3_REQUIRED_POINTS, Constants.TIER3_MAX_REWARD_COUNT, 1)));

            int lives = GetTierAmount(points, Constants.TIER1_REQUIRED_POINTS, Constants.TIER1_MAX_REWARD_COUNT, 0);
            if (lives > 0)
                items.Add(new RewardItem(RewardType.Life, lives));
        }

        ShowRewards(items);
    }

    /// <summary>
    /// The bonus box was reached.
    /// </summary>
    public static void SetBonusReward()
    {
        List<RewardItem> items = new List<RewardItem>();

        Syringe syringe = SyringeManager.GetRandomSyringeByRarity((Rarity)Random.Range(0, 3), 1);
        items.Add(new SyringeRewardItem(syringe, syringe.charge));

        items.Add(new RewardItem(RewardType.Poop, GetTierAmount(MyPet.distance, Constants.TIER2_REQUIRED_POINTS, Constants.TIER2_MAX_REWARD_COUNT, 1)));

        ShowRewards(items);
    }

    /// <summary>
    /// One per requiredPoints metres, from min up to maxCount: with tier 3 (50, 200), 100 m give 2
    /// and 20000 m give 200.
    /// </summary>
    private static int GetTierAmount(float points, float requiredPoints, int maxCount, int min)
    {
        int amount = (int)(points / requiredPoints);
        return Mathf.Clamp(amount, min, maxCount);
    }

    /// <summary>
    /// A box reached while the panel is still open adds to what it shows, so nothing is lost.
    /// </summary>
    private static void ShowRewards(List<RewardItem> items)
    {
        if (!_isShown)
            _rewardItems = new List<RewardItem>();

        _rewardItems.AddRange(items);

        if (rewardsUpdatedEvent != null)
            rewardsUpdatedEvent(_rewardItems);

        if (_isShown)
            return;

        _isShown = true;
        if (toggledEvent != null)
            toggledEvent(true);
    }

    /// <summary>
    /// The player closed the panel: every reward shown is given. A syringe with no free slot waits
    /// as overflow (UIProgressReward then asks to make room).
    /// </summary>
    public static void HideRewardPopUp()
    {
        foreach (RewardItem item in _rewardItems)
        {
            GiveReward(item);
        }
        _rewardItems = new List<RewardItem>();

        if (!_isShown)
            return;

        _isShown = false;
        if (toggledEvent != null)
            toggledEvent(false);
    }

    private static void GiveReward(RewardItem item)
    {
        switch (item.type)
        {
            case RewardType.Poop:
                MoneyManager.AddCoins(item.amount);
                break;
            case RewardType.Life:
                BuyPetManager.UpdateAllowableBuyPetCount(item.amount);
                break;
            case RewardType.Syringe:
                SyringeManager.AddSyringe(((SyringeRewardItem)item).syringe, false, false);
                break;
            case RewardType.SkinnerUnlock:
                SkinnerManager.UnlockSkinner();
                UnlockFirstReward();
                break;
            case RewardType.Background:
                // The panel's UIBackgroundLoader unlocked the prop when it showed it.
                break;
            default:
                Debug.LogWarningFormat("RewardManager:GiveReward - {0} is not given", item.type);
                break;
        }
    }

    public static void UnlockFirstReward()
    {
        PlayerPrefs.SetInt(PREF_FIRST_REWARD_UNLOCKED, 1);
    }
}
