/*
 * Main menu panel built on UIBase. It opens when StateManager switches to MainMenu, pauses game
 * time while shown and resumes it on hide. Its buttons hand off to the shop, album, handbook,
 * settings, sub-menu and upgrade managers. The upgrade panel is shown by moving it to the local
 * origin and hidden by parking it at x = 1000, and the main panel is deactivated while it is up.
 * Static events from the shop, clutter, upgrade and time managers drive the new-sale and
 * video-reward indicators.
 */
using UnityEngine;
using System.Collections;

public class UIMenu : UIBase
{
    private static UIMenu _instance;

    public GameObject _gameMenuBGGO;
    public GameObject _upgradeMenuPanelGO;
    public GameObject _gameMenuMaskGO;

    public GameObject _handbookIndicatorGO;
    public GameObject _shopIndicatorGO;
    public GameObject _videoRewardIndicatorGO;
    public UILabel _videoPoopLabel;

    public UIGrid _itemGrid;
    public UIScrollView _scrollView;

    public UISprite _videoPoopBg;
    public UISprite _videoPoopIcon;

    void Awake()
    {
        _instance = this;
    }

    void OnEnable()
    {
        StateManager.stateChangedEvent += CheckShow;
        ShopManager.newSaleToggledEvent += ToggleShopNewIndicator;
        ClutterManager.videoRewardAvailableEvent += ToggleVideoRewardIndicator;
        ClutterManager.videoPoopUpdatedEvent += UpdateVideoRewardTimerLabel;
        UpgradeManager.upgradeStartedEvent += HideUpgradeMenu;
        TimeManager.tenSecondsPassedEvent += CheckVideoRewardIfAvailable;
    }
    void OnDisable()
    {
        StateManager.stateChangedEvent -= CheckShow;
        ShopManager.newSaleToggledEvent -= ToggleShopNewIndicator;
        ClutterManager.videoRewardAvailableEvent -= ToggleVideoRewardIndicator;
        ClutterManager.videoPoopUpdatedEvent -= UpdateVideoRewardTimerLabel;
        UpgradeManager.upgradeStartedEvent -= HideUpgradeMenu;
        TimeManager.tenSecondsPassedEvent -= CheckVideoRewardIfAvailable;
    }

    /// <summary>
    /// Opens only when the state changes to MainMenu.
    /// </summary>
    void CheckShow(State state)
    {
        if(state == State.MainMenu)
        {
            Show();
        }
    }

    /// <summary>
    /// Static entry point through the instance stored in Awake, so a UIMenu must have run Awake
    /// first.
    /// </summary>
    public static void DoHide()
    {
        _instance.Hide();
    }
    
    /// <summary>
    /// The base toggles first, then the background and mask follow isShown.
    /// </summary>
    protected override void ToggleUI(bool isShown = true)
    {
        base.ToggleUI(isShown);

        _gameMenuBGGO.SetActive(isShown);
        _gameMenuMaskGO.SetActive(isShown);

        if(isShown)
        {
            // ResetPosition runs one frame later, after this frame's activation.
            StartCoroutine(ResetScrollViewPositionCoroutine());

            TimeManager.PauseTime();
        }
        else
        {
            // Closing the menu also parks the upgrade panel, so it isn't left in place underneath.
            _upgradeMenuPanelGO.transform.localPosition = Vector3.right * 1000f;
            TimeManager.ResumeTime();
        }
    }

    IEnumerator ResetScrollViewPositionCoroutine()
    {
        yield return null;

        _scrollView.ResetPosition();
    }

    public void OnShowUpgradeClick()
    {
        // With current upgrade data the manager handles the toggle; otherwise the upgrade panel
        // replaces the main panel here.
        if(UpgradeManager.currentUpgradeData != null)
        {
            UpgradeManager.OnToggle();
        }
        else
        {
            panelGO.SetActive(false);
            _upgradeMenuPanelGO.transform.localPosition = Vector3.zero;
        }
    }

    public void HideUpgradeMenu()
    {
        // Restores the main panel that OnShowUpgradeClick deactivated; this also runs on
        // upgradeStartedEvent.
        panelGO.SetActive(true);
        
        Transform tf = _upgradeMenuPanelGO.transform;
        tf.localPosition = Vector3.right * 1000f;
    }

    
    
    void ToggleShopNewIndicator(bool isShown = true)
    {
        _shopIndicatorGO.SetActive(isShown);
    }

    void ToggleHandbookUpdate(bool isShown = true)
    {
        _handbookIndicatorGO.SetActive(isShown);
    }
    
    /// <summary>
    /// With true, the indicator shows only if a rewarded video is available. True and available
    /// gives white, "Video Poop", a black label and the indicator on. True or false with no video
    /// gives grey, "Not Available", an orange label and the indicator off. False with a video
    /// available gives grey and orange but keeps the label text, so a timer set by
    /// UpdateVideoRewardTimerLabel stays visible.
    /// </summary>
    void ToggleVideoRewardIndicator(bool isShown = true)
    {
        bool isAvailable = AdsManager.isRewardedVideoAvailable;

        // Same as isShown && isAvailable.
        isShown = isShown ? isAvailable : isShown;

        Color indicatorColor = isShown ? Color.white : new Color(0.72f, 0.72f, 0.72f);

        if(isShown)
        {
            _videoPoopLabel.text = "Video Poop";
        }
        else if(!isAvailable)
        {
            _videoPoopLabel.text = "Not Available";
        }

        _videoPoopBg.color = indicatorColor;
        _videoPoopIcon.color = indicatorColor;

        _videoPoopLabel.color = isShown ? Color.black : new Color(231/255f, 119/255f, 0f);
        
        _videoRewardIndicatorGO.SetActive(isShown);
    }

    void UpdateVideoRewardTimerLabel(string strTime)
    {
        _videoPoopLabel.text = strTime;
    }

    void CheckVideoRewardIfAvailable()
    {
        // Runs on the ten-second tick with the default true, so the indicator follows ad
        // availability while video poop is allowed.
        if(ClutterManager.allowVideoPoop)
        {
            ToggleVideoRewardIndicator();
        }
    }

    public void OnShowSubPanelsClick()
    {
        Hide();

        UISubMenu.Toggle();
    }

    public override void OnHideClick()
    {
        // A dead pet sends the state to GameEnd instead of back to Game.
        if(MyPet.ai.CheckState(PetState.Dead))
        {
            StateManager.Set(State.GameEnd);
        }
        else
        {
            StateManager.Set(State.Game);
        }

        DoHide();
    }

    public void OnAlbumClick()
    {
        AlbumManager.ToggleAlbum();
    }

    public void OnShopClick()
    {
        ShopManager.ToggleShop();
    }

    public void OnHandbookClick()
    {
        HandBookManager.Toggle();
    }

    public void OnSettingsClick()
    {
        SettingManager.Toggle();
    }
    
    public void OnPoopClick()
    {
        // Ignored while the pet is dead.
        if(MyPet.ai.CheckState(PetState.Dead))
        {
            return;
        }
        
        ClutterManager.InitDiarrheaVideoReward();
    }
}
