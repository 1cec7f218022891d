/*
 * One reward cell that shows the amount and at most one icon for its reward type, and fills a
 * syringe popup for syringe rewards.
 */
using UnityEngine;

public class UIRewardSlot : MonoBehaviour 
{
	public GameObject	syringeRewardGO;
	public GameObject	lifeRewardGO;	
	public GameObject	energyRewardGO;
	public GameObject	poopRewardGO;
	public GameObject	skinnerBoxGO;	

	public UILabel		rewardAmountLabel;
	public UISkinnerSyringePopUp	syringePopup;
	
	private RewardItem									_rewardItem;

	public void SetReward(RewardItem rewardItem)
	{		
		if (rewardItem.type == RewardType.Syringe)
		{
			// The popup is filled only when the item really is a SyringeRewardItem; a
			// Syringe-typed item of another class still shows its icon and amount.
			SyringeRewardItem syringeRewardItem = rewardItem as SyringeRewardItem;
			if (syringeRewardItem != null)
				syringePopup.SetSyringePopUp(syringeRewardItem.syringe);
		}
		
		rewardAmountLabel.text = rewardItem.amount.ToString();
		ToggleReward(true, rewardItem.type);
	}
	
	public void ToggleReward(bool isShown = true, RewardType rewardType = RewardType.None)
	{
		// Every icon is cleared first so a reused slot never keeps the icon of its previous
		// reward.
		syringeRewardGO.SetActive(false);	
		lifeRewardGO.SetActive(false);	
		energyRewardGO.SetActive(false);
		poopRewardGO.SetActive(false);
		skinnerBoxGO.SetActive(false);	
		
		gameObject.SetActive(isShown);
		
		if (!isShown)
			return;		
		
		switch (rewardType)
		{
			case RewardType.Syringe:
				syringeRewardGO.SetActive(true);
				break;
			case RewardType.Life:
				lifeRewardGO.SetActive(true);
				break;
			case RewardType.Stamina:
				energyRewardGO.SetActive(true);
				break;
			case RewardType.Poop:
				poopRewardGO.SetActive(true);
				break;
			case RewardType.SkinnerUnlock:
				skinnerBoxGO.SetActive(true);
				break;
			// None, Background and other unlisted types leave the slot visible with no icon.
			default:
				break;
		}
	}
}
