/*
 * Game-over panel that shows itself when the state changes to GameEnd and hides on Revive. It
 * fills in the pet number, score, high score and revive cost from the static managers. While
 * enabled it listens to state changes and to the buy-pet countdown, and it unsubscribes on
 * disable. ToggleUI sets the look of the free-revive button and refreshes the test-tube meter
 * before switching the score panel on or off.
 */
using System;
using UnityEngine;

public class UIEndingPanel:UIBase
{
	
	
	#region Fields

	[SerializeField]
	private GameObject _scorePanelGO;

	[SerializeField]
	private UILabel _petNumberLabel;

	[SerializeField]
	private UILabel _scoreLabel;

	[SerializeField]
	private UILabel _highscoreLabel;

	[SerializeField]
	private UILabel _reviveCostLabel;

	public GameObject maskGO;
	
	[SerializeField]
	private UILabel _newPetLabel;

	[SerializeField]
	private UILabel _testTubeCountLabel;

	[SerializeField]
	private UILabel _videoRewardLabel;

	[SerializeField]
	private UISprite _videoRewardSprite;

	[SerializeField]
	private UISprite _testTubeFillSprite;

	private GameObject _testTubeCountGO;

	#endregion

	#region Life Time
	private void Awake()
	{
		// Cached because UpdateScorePanel and UpdateTestTubeCount switch the label's GameObject on
		// and off.
		_testTubeCountGO =	_testTubeCountLabel.gameObject;
	}
	
	
	private void OnEnable()
	{
		StateManager.stateChangedEvent+=	OnStateChanged;
		BuyPetManager.timeRemainingUpdatedEvent+=	UpdateTimeRemaining;
	}
	
	

	private void OnDisable()
	{
		StateManager.stateChangedEvent-=	OnStateChanged;
		BuyPetManager.timeRemainingUpdatedEvent-=	UpdateTimeRemaining;
	}
	#endregion


	#region Event Handlers
private void OnStateChanged(State state)
	{
		switch (state) {
			case State.GameEnd:
				Show();
				break;
			case State.Revive:
				Hide();
				break;
		}
	}

	#endregion


public override void Show()
	{
		base.Show();
		UpdateScorePanel();
	}
	
	private void UpdateScorePanel()
	{
		_petNumberLabel.text	=	PetData.petNumber.ToString();
		_scoreLabel.text		=	ScoreManager.currentScore.ToString();
		_highscoreLabel.text	=	ScoreManager.highScore.ToString();
		_reviveCostLabel.text	=	MoneyManager.reviveCost.ToString();
		
		//If shop is unlimited, don't show the testTube counter. 
		if(!ShopManager.isUnlimited)
			return;
		
		_testTubeCountGO.SetActive(false);
		_testTubeFillSprite.fillAmount = 1f;		
	}

	public void ShowEndingPanel()
	{
		// The call only shows the panel while the game is in the GameEnd state; in any other state
		// it does nothing.
		if(!StateManager.Compare(State.GameEnd)) return;
		
		Show();
	}

	public void HideEndingPanel()
	{
		Hide();
	}
	
	protected override void ToggleUI(bool shown = true)
	{
		if(_scorePanelGO == null)
		{
			Debug.Log("UIEndingPanel :: scorePanelGO was not referenced!");
			return;
		}
		
		if(shown)
		{
			maskGO.SetActive(true);
			
			// The revive button reads as available only while free video revives remain; at zero
			// it turns grey.
			if(PetData.videoReviveRemainCount > 0)
			{
				_videoRewardLabel.text	=	"Revive \nfor Free";
				_videoRewardSprite.color=	Color.white;
			}
			
			else 
			{
				_videoRewardLabel.text	= "Not \nAvailable";
				_videoRewardSprite.color= Color.grey;
			}
		}



		// This runs on hide as well as on show, so the meter is refreshed either way.
		UpdateTestTubeCount();
    	_scorePanelGO.SetActive(shown);
	}

	private void UpdateTestTubeCount()
	{
		float value = 0f;
		if (ShopManager.isUnlimited) 
		{
			value = 1f;
			_testTubeCountGO.SetActive(false);
		}
		
		else
		 {
			// The fill is the count divided by five and clamped to the range 0 to 5, so three
			// tubes give a fill of 0.6.
			value = Mathf.Clamp(BuyPetManager.allowableBuyPetCount / 5f, 0f, 5f);
			_testTubeCountGO.SetActive(true);
			_testTubeCountLabel.text = "x" + BuyPetManager.allowableBuyPetCount;
		}
		
		_testTubeFillSprite.fillAmount = value;
	}
	
	private void UpdateTimeRemaining(double secondsRemaining)
	{
		// Any remaining buy allowance replaces the countdown with the new-pet text.
		if(BuyPetManager.allowableBuyPetCount > 0)
		{
			_newPetLabel.text = "New Brian";
			return;
		}
		
		// Only whole seconds are kept, so 3725.9 seconds becomes 01:02:05.
		TimeSpan ts	= new TimeSpan(0, 0, (int) secondsRemaining);
		
		_newPetLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes,ts.Seconds);
	}
	
	
	
	
}
