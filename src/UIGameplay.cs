/*
 * Runs the gameplay HUD: the coin and score labels, the experience bar, a status bar that slides
 * in with a message, the level-up animation and a night mask. Updates are pushed by static events
 * from the level, score, money and gameplay-UI managers. Start fills in money, score and a
 * greeting once. The last instance to run Awake is kept statically, so other code can read the
 * coin and score label positions without holding a reference.
 */
using UnityEngine;
using System.Collections;

public class UIGameplay : MonoBehaviour
{
    private static UIGameplay _instance;
    
    public GameObject statsBarGO;
    public UILabel _statsLabel;
    public GameObject _poopIconGO;

    public GameObject expBarGO;
    public UISprite expFillSprite;
    public UILabel coinValueLabel;
    public UILabel scoreLabel;

    public Animation coinsAnim;
    public Animation scoreAnim;

    public UISprite nightMaskSprite;

    public Animation levelupAnim;

    /// <summary>
    /// Handle to the pending hide, kept so that a new status can cancel it.
    /// </summary>
    private IEnumerator _hideStatusCoroutine;

    /// <summary>
    /// Returns Vector3.zero when there is no instance or no label, rather than failing.
    /// </summary>
    public static Vector3 coinValuePos
    {
        get
        {
            if(_instance == null)
            {
                return Vector3.zero;
            }

            return _instance.coinValueLabel != null ? _instance.coinValueLabel.transform.position : Vector3.zero;
        }
    }

    public static Vector3 scoreValuePos
    {
        get
        {
            if(_instance == null)
            {
                return Vector3.zero;
            }

            return _instance.scoreLabel != null ? _instance.scoreLabel.transform.position : Vector3.zero;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Every handler added here is removed in OnDisable.
    /// </summary>
    void OnEnable()
    {
        LevelManager.evolutionEndedEvent += UpdateScore;
        ScoreManager.scoreUpdatedEvent += UpdateScore;
        MoneyManager.moneyUpdatedEvent += UpdateMoney;
        GameplayUIManager.statusChangedEvent += SetStatus;
        GameplayUIManager.lightsToggledEvent += ToggleNightMask;
        GameplayUIManager.levelUpEvent += DoLevelUp;
        GameplayUIManager.freePoopStatusActivatedEvent += FreePoopStatus;
    }

    void Start()
    {
        UpdateMoney();

        UpdateScore();

        SetStatus("Hi, I'm Brian!");
    }

    void OnDisable()
    {
        LevelManager.evolutionEndedEvent -= UpdateScore;
        ScoreManager.scoreUpdatedEvent -= UpdateScore;
        MoneyManager.moneyUpdatedEvent -= UpdateMoney;
        GameplayUIManager.statusChangedEvent -= SetStatus;
        GameplayUIManager.lightsToggledEvent -= ToggleNightMask;
        GameplayUIManager.levelUpEvent -= DoLevelUp;
        GameplayUIManager.freePoopStatusActivatedEvent -= FreePoopStatus;
    }
    
    private void UpdateMoney()
    {
        // Checks the label through the static instance before writing to it.
        if(_instance.coinValueLabel == null)
        {
            Debug.LogError("UIGameplay.SetMoney() - _coinValueLabel was not referenced!");
            return;
        }

        coinValueLabel.text = MoneyManager.coins.ToString();

        coinsAnim.Play();
    }

    private void UpdateScore()
    {
        // Label priority: "EVOLVING" while an evolution is scheduled, the bare score at max level,
        // and "score/needed" otherwise.
        if(LevelManager.scheduledForEvolution)
        {
            scoreLabel.text = "EVOLVING";
        }
        else if(LevelManager.isMaxLevel)
        {
            scoreLabel.text = ScoreManager.currentScore.ToString();
        }
        else
        {
            scoreLabel.text = string.Format("{0}/{1}", ScoreManager.currentScore, LevelManager.expNeededToLevelUp);
        }

        // Float division, so 30 of 120 gives 0.25. Anything above 1 is capped to 1, including the
        // infinity a zero requirement gives.
        float fillRate = (float)ScoreManager.currentScore / LevelManager.expNeededToLevelUp;

        if(fillRate > 1)
        {
            fillRate = 1;
        }

        // The bar is 610 wide when full; a fill of 0.25 gives 152.5, truncated to 152.
        expFillSprite.width = (int)(fillRate * 610);

        scoreAnim.Play();
    }

    private void FreePoopStatus(string txt)
    {
        // SetStatus hides the poop icon, so it must run before the icon is shown again.
        SetStatus(txt);

        if(_poopIconGO != null)
        {
            _poopIconGO.SetActive(true); 
        }
    }

    private void SetStatus(string txt)
    {
        if(_poopIconGO != null)
        {
            _poopIconGO.SetActive(false); 
        }

        // Cancels any pending hide, so each new message stays up for the full 2 seconds.
        if(_hideStatusCoroutine != null)
        {
            StopCoroutine(_hideStatusCoroutine);
        }

        _statsLabel.text = txt;

        // The status bar slides to local y 80 and the exp bar to -50 over 0.25 s; the hide
        // coroutine swaps the two positions back.
        iTween.MoveTo(statsBarGO, iTween.Hash("isLocal", true, "y", 80, "time", .25f, "easeType", "linear"));
        iTween.MoveTo(expBarGO, iTween.Hash("isLocal", true, "y", -50, "time", .25f, "easeType", "linear"));

        _hideStatusCoroutine = HideStatusCoroutine();
        StartCoroutine(_hideStatusCoroutine);
    }

    IEnumerator HideStatusCoroutine()
    {
        yield return new WaitForSeconds(2f);

        iTween.MoveTo(expBarGO, iTween.Hash("isLocal", true, "y", 80, "time", .25f, "easeType", "linear"));
        iTween.MoveTo(statsBarGO, iTween.Hash("isLocal", true, "y", -50, "time", .25f, "easeType", "linear"));
    }

    private void DoLevelUp()
    {
        levelupAnim.Play();
    }

    /// <summary>
    /// Passing true hides the mask; the default false shows it.
    /// </summary>
    private void ToggleNightMask(bool isShown = false)
    {
        nightMaskSprite.enabled = !isShown;
    }
}
