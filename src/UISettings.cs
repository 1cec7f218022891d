using UnityEngine;
using UnityEngine.SocialPlatforms;

public class UISettings : UIBase 
{
	public GameObject		contentsGO;
	public GameObject		linkContentsGO;
	public GameObject		audioOnGO;
	public GameObject		audioOffGO;
	public GameObject		evolutionOnGO;
	public GameObject		evolutionOffGO;	
	public GameObject		mutationOnGO;
	public GameObject		mutationOffGO;
	public GameObject		lowEnergyOnGO;
	public GameObject		lowEnergyOnOff;
	public GameObject		videoPoopOnGO;
	public GameObject		videoPoopOffGO;	
	
	private float			_lastTitleClickTime = 0f;
	private int				_titleClickCount = 0;
	
	private void OnEnable()
	{
		SettingManager.toggledEvent += Toggle;
		SettingManager.audioToggledEvent += ToggleAudio;
		SettingManager.evolutionNotificationToggledEvent += ToggleEvolutionNotificationLocal;
		SettingManager.mutationNotificationToggledEvent += ToggleMutationNotificationLocal;		
		SettingManager.energyNotificationToggledEvent += ToggleEnergyNotificationLocal;
		SettingManager.videoPoopNotificationToggledEvent += ToggleVideoPoopNotificationLocal;
	}
	
	private void OnDisable()
	{
		SettingManager.toggledEvent -= Toggle;
		SettingManager.audioToggledEvent -= ToggleAudio;
		SettingManager.evolutionNotificationToggledEvent -= ToggleEvolutionNotificationLocal;
		SettingManager.mutationNotificationToggledEvent -= ToggleMutationNotificationLocal;		
		SettingManager.energyNotificationToggledEvent -= ToggleEnergyNotificationLocal;
		SettingManager.videoPoopNotificationToggledEvent -= ToggleVideoPoopNotificationLocal;
	}
	
	private void Start()
	{
	#if UNITY_ANDROID
		contentsGO.SetActive(true);
		Destroy(linkContentsGO);
	#else
		contentsGO.SetActive(false);
		linkContentsGO.SetActive(true);
	#endif
	
		SettingManager.FireEvents();
	}	
	
	protected override void ToggleUI(bool isShown = true)
	{
        base.ToggleUI(isShown);
        transform.localPosition = new Vector3(0, isShown ? 0 : 1000, 0);
	}
	
	private void ToggleAudio(bool isEnable = true)
	{
		if (isEnable)
		{
			audioOnGO.SetActive(true);
			audioOffGO.SetActive(false);
		}
		else
		{
			audioOnGO.SetActive(false);
			audioOffGO.SetActive(true);
		}
	}		
	
	private void ToggleEvolutionNotificationLocal(bool isEnable = true)
	{
		if (isEnable)
		{
			evolutionOnGO.SetActive(true);
			evolutionOffGO.SetActive(false);
		}
		else
		{
			evolutionOnGO.SetActive(false);
			evolutionOffGO.SetActive(true);
		}		
	}
	
	private void ToggleMutationNotificationLocal(bool isEnable = true)
	{
		if (isEnable)
		{
			mutationOnGO.SetActive(true);
			mutationOffGO.SetActive(false);
		}
		else
		{
			mutationOnGO.SetActive(false);
			mutationOffGO.SetActive(true);
		}
	}
	
	private void ToggleEnergyNotificationLocal(bool isEnable = true)
	{
		if (isEnable)
		{
			lowEnergyOnGO.SetActive(true);
			lowEnergyOnOff.SetActive(false);
		}
		else
		{
			lowEnergyOnGO.SetActive(false);
			lowEnergyOnOff.SetActive(true);
		}
	}
	
	private void ToggleVideoPoopNotificationLocal(bool enable = true)
	{
		if (enable)
		{
			videoPoopOnGO.SetActive(true);
			videoPoopOffGO.SetActive(false);
		}
		else
		{
			videoPoopOnGO.SetActive(false);
			videoPoopOffGO.SetActive(true);
		}
	}
	
	// CLICK
	public void OnAudioClick()
	{
		SettingManager.ToggleAudio();
	}
	
	public void OnEvolutionNotificationClick()
	{
        SettingManager.ToggleEvolutionNotification();
	}
	
	public void OnMutationNotificationClick()
	{
		SettingManager.ToggleMutationNotification();
	}
	
	public void OnEnergyNotificationClick()
	{
		SettingManager.ToggleEnergyNotification();
	}
	
	public void OnVideoPoopNotificationLocalClick()
	{
		SettingManager.ToggleVideoPoopNotification();
	}

	public void OnNotificationClick()
	{
		SettingManager.ToggleNotification();
    }

	public void OnLeaderboardsClick()
	{
		PlayGameGameManager.ShowLeaderboard(LeaderboardName.Distance, TimeScope.AllTime);
	}
	
	public void OnAchievementsClick()
	{
		PlayGameGameManager.ShowAchievements();
	}
	
	public void OnIOSLinkClick()
	{
        SettingManager.OpenAppStoreIOS();
	}
	
	public void OnAndroidLinkClick()
	{
        SettingManager.OpenAppStoreAndroid();
	}

	public void OnRateUsClick()
	{
		EtceteraComboManager.ShowReviewpage();
	}
	
	public void OnTitleClick()
	{		
		if (Time.unscaledTime < _lastTitleClickTime + 1.0f)
			_titleClickCount++;
		else
			_titleClickCount = 1;
		
		_lastTitleClickTime = Time.unscaledTime;
		
		if (_titleClickCount >= 3)
		{
			RedeemCodesManager.Toggle();
			_titleClickCount = 0;
		}
	}
}
