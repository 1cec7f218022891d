/*
 * Shows a reward popup that fills a fixed row of reward slots from RewardManager's list and sizes
 * its background to the item count. RewardManager events drive both visibility and content, and
 * Start applies the current list once so the slots match rewards set before this component
 * subscribed. Showing the popup pauses game time until it hides.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIProgressReward : UIBase 
{
	public GameObject bgRewardGO;	
	public UIGrid	grid;
	public UISprite	bgSprite;
	public UIRewardSlot[]	rewardSlots;
	
	private void OnEnable()
	{		
		RewardManager.toggledEvent += Toggle;	
		RewardManager.rewardsUpdatedEvent += SetRewardItems;
	}
	
	private void Start()
	{		
		SetRewardItems(RewardManager.rewardItems);
	}	
	
	private void OnDisable()
	{
		RewardManager.toggledEvent -= Toggle;	
		RewardManager.rewardsUpdatedEvent -= SetRewardItems;
	}
	
	private void SetRewardItems(List<RewardItem> rewardItems)
	{		
		// The background panel stays hidden unless a Background item is found in the list.
		bgRewardGO.SetActive(false);
		
		int rewardItemCount = rewardItems.Count;
		int n = rewardSlots.Length;
		
		
		for (int i = 0; i < n; i++)
		{
			UIRewardSlot slot = rewardSlots[i];
			
			// Slots past the end of the list are hidden, so 2 items in 4 slots hide slots 2 and 3.
			if (i >= rewardItemCount)
			{
				slot.ToggleReward(false);	
				continue;
			}
			
			RewardItem item = rewardItems[i];
			
			// A Background item hides every slot and ends the loop, so no item after it is shown.
			if (item.type == RewardType.Background)
			{
				SetBackgroundReward();
				break;
			}
			
			slot.SetReward(item);
		}
		
		
		// Width follows the list count, not the slots shown: 1 gives 420, 2 gives 537, and any
		// other count, zero included, gives 791.
		switch(rewardItemCount)
		{
			case 2:
				bgSprite.width = 537;
				break;
			case 1:
				bgSprite.width = 420;
				break;
			default:
				bgSprite.width = 791;
				break;
		}
	}
	
	private void SetBackgroundReward()
	{
		foreach (UIRewardSlot slot in rewardSlots)
		{
			slot.ToggleReward(false);
		}
		
		bgRewardGO.SetActive(true);
	}
	
	protected override void ToggleUI(bool isShown = true)
	{
		base.ToggleUI(isShown);
		// The grid is re-laid after the base toggle so it accounts for slots whose active state
		// changed.
		grid.repositionNow = true;
		grid.Reposition();
		
		// Pet movement is stopped on both show and hide.
		MyPet.petMovement.ToggleMove(false);
		
		if (isShown)
			TimeManager.PauseTime();
		else
			TimeManager.ResumeTime();
	}
	
	public override void OnHideClick()
	{
		RewardManager.HideRewardPopUp();
		SyringeManager.AddOverflowSyringe();
	}
	
	public void OnIncreaseClick()
	{
		
	}
}
