/*
 * Death screen driven by state changes: Dying fills the title and description from the pet's cause
 * of death, Dead shows the panel, and Revive hides it. When shown, it sets up the restart and
 * revive buttons from the tutorial and unlimited status and cycles album pictures as a slide show.
 * A restart uses up one pet-buying allowance after a short animation. A revive can be paid in
 * coins after a confirmation, or earned by watching a rewarded video. While enabled, events from
 * BuyPetManager and TimeManager keep the countdown, test-tube count and video-revive labels
 * current.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIDiagnosis : UIBase
{
    public UILabel titleLabel;
    public UILabel descriptionLabel;
    public UITexture imageTexture;
    public GameObject restartButtonGO;
    public UILabel restartButtonLabel;
    public UILabel remainingPetCountLabel;
    public Animation restartAnim;

    public UILabel reviveButtonLabel;
    public GameObject revivePanelGO;
    public UISprite videoReviveSprite;
    public UILabel videoReviveLabel;
    public UILabel videoReviveRemainingLabel;
    public UISprite payReviveSprite;
    public UILabel payReviveLabel;

    /// <summary>
    /// Each album picture stays up for half a second.
    /// </summary>
    private const float SECONDS_SLIDE_SHOW_INTERVAL = 0.5f;

    /// <summary>
    /// Blocks a second restart while one is pending; cleared after the restart wait and on every
    /// ToggleUI.
    /// </summary>
    private bool _restartClicked;

    #region Mono
    void OnEnable()
    {
        StateManager.stateChangedEvent += OnStateChanged;
        BuyPetManager.allowableBuyPetCountUpdatedEvent += UpdateTestTubeCount;
        BuyPetManager.timeRemainingUpdatedEvent += UpdateTimeRemaining;
        TimeManager.tenSecondsPassedEvent += UpdateVideoReviveButton;
    }

    void OnDisable()
    {
        StateManager.stateChangedEvent -= OnStateChanged;
        BuyPetManager.allowableBuyPetCountUpdatedEvent -= UpdateTestTubeCount;
        BuyPetManager.timeRemainingUpdatedEvent -= UpdateTimeRemaining;
        TimeManager.tenSecondsPassedEvent -= UpdateVideoReviveButton;
    }
    #endregion

    #region MessageResponse
    private void OnStateChanged(State state)
    {
        // Dying comes before Dead, so the texts are filled before the panel appears.
        if (state == State.Dying)
        {
            SetDiagnosis();
        } else if (state == State.Dead)
        {
            Show();
        } else if (state == State.Revive)
        {
            Hide();
        }
    }
    #endregion

    private void SetDiagnosis()
    {
        // These defaults remain for any cause of death the switch does not list.
        string diag = "Unknown";
        string reasonStr = "Unknown. Perhaps your pet died from a unknown disease!";

        switch (MyPet.ai.causeOfDeath)
        {
            case DiagnosisType.NoEnergy:
                diag = "No Energy!";
                reasonStr = "Make sure you always pay your electric bills to sustain your pet's need.";
                break;
            case DiagnosisType.Starvation:
                diag = "Starvation";
                reasonStr = "You need to feed your pet when it's hungry.";
                break;
            case DiagnosisType.Boredom:
                diag = "Boredom";
                reasonStr = "Keep your pet entertained by poking it.";
                break;
            case DiagnosisType.Filthy:
                diag = "Filthy";
                reasonStr = "Cleanliness is next to godliness. Shower your pet when it's filthy.";
                break;
            case DiagnosisType.Insomnia:
                diag = "Insomnia";
                reasonStr = "Turn off the lights when your pet is sleepy.";
                break;
            case DiagnosisType.SleepDeprivation:
                diag = "Sleep Deprivation";
                reasonStr = "Brian is very sensitive to light when he is asleep.";
                break;
            case DiagnosisType.Hypersomnia:
                diag = "Hypersomnia";
                reasonStr = "Turn on the lights when your pet wakes up.";
                break;
            case DiagnosisType.Nyctophobia:
                diag = "Nyctophobia";
                reasonStr = "Don't turn off the lights when your pet is wide awake.";
                break;
            case DiagnosisType.Overpoke:
                diag = "Head Trauma";
                reasonStr = "POKE BRIAN TOO FAST, BRIAN DIE";
                break;
            case DiagnosisType.Bloated:
                diag = "Bloated";
                reasonStr = "Don't feed your pet when it's not hungry.";
                break;
            case DiagnosisType.ImbalanceDiet:
                diag = "Imbalance Diet";
                reasonStr = "TRY GOOD FOOD, BAD FOOD, GOOD FOOD, BAD FOOD...";
                break;
            case DiagnosisType.SoakedToDeath:
                diag = "Soaked to Death";
                reasonStr = "Showering your pet for too long is bad for your pet.";
                break;
            case DiagnosisType.WallCollision:
                diag = "Sucker Punched!";
                reasonStr = "Poke your pet to stop it from straying too far.";
                break;
            case DiagnosisType.Concussion:
                diag = "Concussion";
                reasonStr = "Brian's brain is very vulnerable.";
                break;
            case DiagnosisType.VitaminDeficiency:
                diag = "Sickness";
                reasonStr = "You need to inject medicine to Brian's body QUICKLY when he's sick.";
                break;
            case DiagnosisType.ExperimentalDrug:
                diag = "Experimental Drug";
                reasonStr = "Experimental Syringe has a chance of killing Brian.";
                break;
        }

        titleLabel.text = diag;
        descriptionLabel.text = reasonStr;
    }

    protected override void ToggleUI(bool isShown = true)
    {
        base.ToggleUI(isShown);

        // The hidden panel is moved off-screen to (2000, -2000).
        transform.localPosition = isShown ? Vector3.zero : new Vector3(2000, -2000, 0);

        if (isShown)
        {
            // During the tutorial, restart is hidden and revive is labelled free;
            // OnShowRevivePanelClick then revives at once without the panel.
            if (! TutorialManager.areAllTutorialsCompleted)
            {
                restartButtonGO.SetActive(false);
                reviveButtonLabel.text = "Free Revive";
            } else
            {
                // In unlimited mode the label is fixed to "Restart"; otherwise it keeps whatever
                // the countdown or tube-count handlers last wrote.
                if (ShopManager.isUnlimited)
                {
                    restartButtonLabel.text = "Restart";
                }
                restartButtonGO.SetActive(true);
                reviveButtonLabel.text = "Revive?";
            }

            UpdateTestTubeCount();

            // Slide show pic
            StopAllCoroutines();
            StartCoroutine(StartSlideCoroutine());
		}

        // Each show or hide clears the restart guard and closes the revive panel.
        _restartClicked = false;
        revivePanelGO.SetActive(false);
    }

	/// <summary>
	/// Cycles the album images for as long as the component runs, wrapping at the count read when
	/// it started: with 3 images it shows 0, 1, 2, 0, and so on. Items added later are not
	/// included.
	/// </summary>
	IEnumerator StartSlideCoroutine ()
	{
		int slideCount = AlbumManager.albumItemCount;
		if (slideCount <= 0)
		{
			yield return null;
		}
		int index = 0;

		while (true)
		{
            if (index >= slideCount)
            {
                index = 0;
            }

			imageTexture.mainTexture = AlbumManager.GetAlbumItemImageByIndex(index);
			yield return new WaitForSeconds(SECONDS_SLIDE_SHOW_INTERVAL);
			index++;
		}
	}

    void ToggleRevivePanel (bool isShown = true)
    {
        // Refreshes the video button and the coin price before the panel opens.
        if (isShown)
        {
            UpdateVideoReviveButton();
            payReviveLabel.text = MoneyManager.reviveCost.ToString();
        }
        revivePanelGO.SetActive(isShown);
    }

    /// <summary>
    /// Also runs every ten seconds through TimeManager. The remaining-count check comes first, so
    /// with 0 left it shows "No More Free Revive" even when no video is ready; a revive with uses
    /// left but no video reads "Video Not Available" in grey.
    /// </summary>
    void UpdateVideoReviveButton()
    {
        if (PetData.videoReviveRemainCount > 0 && AdsManager.isRewardedVideoAvailable)
        {
            videoReviveLabel.text = "Free Revive";
            videoReviveRemainingLabel.text = LocalizeUtils.Localize("{0} Left", PetData.videoReviveRemainCount);
            videoReviveSprite.color = Color.white;
        } else
        {
            if (PetData.videoReviveRemainCount <= 0)
            {
                videoReviveLabel.text = LocalizeUtils.Localize("No More Free Revive");
            } else
            {
                videoReviveLabel.text = "Video Not Available";
            }
            videoReviveRemainingLabel.text = string.Empty;

            videoReviveSprite.color = Color.grey;
        }
    }

    void UpdateTimeRemaining(double secondsRemaining)
    {
        // At 1 s or less, or in unlimited mode, the countdown gives way to "Restart"; 90 s
        // otherwise becomes TimeSpanToString of 1 min 30 s.
        if (secondsRemaining <= 1 || ShopManager.isUnlimited)
        {
            restartButtonLabel.text = "Restart";
            return;
        }
        restartButtonLabel.text = DateTimeUtils.TimeSpanToString(TimeSpan.FromSeconds(secondsRemaining));
    }

    void UpdateTestTubeCount()
    {
        // The count is hidden when unlimited or when no allowance is left; an allowance of 3 shows
        // "x3".
        if (ShopManager.isUnlimited || BuyPetManager.allowableBuyPetCount <= 0)
        {
            remainingPetCountLabel.gameObject.SetActive(false);
            restartButtonLabel.text = "Restart";
        } else
        {
            remainingPetCountLabel.gameObject.SetActive(true);
            remainingPetCountLabel.text = "x" + BuyPetManager.allowableBuyPetCount;
        }
    }

    #region UIButton
    public void OnRestartClick()
    {
        if (_restartClicked)
        {
            return;
        }
        _restartClicked = true;

        StartCoroutine(RestartCoroutine());
    }

    public void OnShareClick()
    {
		ShareManager.Show();
    }

    public void OnShowRevivePanelClick ()
    {
        if (TutorialManager.areAllTutorialsCompleted)
        {
            ToggleRevivePanel();
        } else
        {
            Revive();
        }
    }

    public void OnHideRevivePanelClick ()
    {
        ToggleRevivePanel(false);
    }

    public void OnPayReviveClick ()
    {
        Cost cost = new Cost(CurrencyType.Coin, MoneyManager.reviveCost);
        // ConfirmPayRevive is passed to the confirmation box as its callback.
        UIMessageBox.DoShownConfirmPurchase("Revive your pet", cost, ConfirmPayRevive);
    }

    public void OnVideoReviveClick ()
    {
        // One video revive is used up before the ad plays, and Revive is the ad's callback.
        if (PetData.videoReviveRemainCount > 0 && AdsManager.isRewardedVideoAvailable)
        {
            PetData.ConsumeRewardVideo();
            AdsManager.ShowRewardedVideoAd(Revive);
        }
    }
    #endregion

    IEnumerator RestartCoroutine()
    {
        // The animation plays only when a pet may be bought, but the one-second wait and
        // ConsumeBuyPet(1) always run.
        if (BuyPetManager.allowBuyPet)
        {
            restartAnim.Play();
        }
        yield return new WaitForSeconds(1f);
        _restartClicked = false;

        BuyPetManager.ConsumeBuyPet(1);
    }

    private void ConfirmPayRevive ()
    {
        Cost cost = new Cost(CurrencyType.Coin, MoneyManager.reviveCost);
        // The balance is checked at confirm time, and nothing is spent when coins are short.
        if (! MoneyManager.CheckCost(cost))
        {
            UIMessageBox.DoShowNotEnoughMoney(cost);
            return;
        }

        MoneyManager.SpendCurrency(cost);
        Revive();
    }

    void Revive ()
    {
        // Setting the Revive state also reaches OnStateChanged, which calls Hide.
        StateManager.Set(State.Revive);
        Toggle(false);
    }
}
