using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Score is the pet's exp: needs add it, with a point pop-up when asked, and LevelManager turns it
/// into evolutions. It also follows the pet's travel: distance and altitude for the top bar, the
/// furthest distance ever reached, and the distances where the next reward box (every
/// REWARD_BOX_X_OFFSET) and bonus box (every BONUS_PRIZE_REQUIRED_DISTANCE) drop.
/// </summary>
public static class ScoreManager
{
    public static event UnityAction scoreUpdatedEvent;
    public static event UnityAction distanceUpdatedEvent;
    public static event UnityAction altitudeUpdatedEvent;
    public static event UnityAction<float> rewardDistanceUpdatedEvent;
    public static event UnityAction<bool> distanceIndicatorToggledEvent;
    public static event UnityAction<string> onRewardEvent;

    private const string PREF_PET_EXP = "PetExp";
    private const string PREF_HIGH_SCORE = "HighScore";
    private const string PREF_FURTHEST_DISTANCE = "FurthestDistance";
    private const string PREF_LIFE_TIME_DISTANCE = "LifeTimeDistance";
    private const string PREF_NEXT_REWARD_DISTANCE = "NextRewardDistance";
    private const string PREF_NEXT_BONUS_DISTANCE = "NextBonusDistance";
    private const string PATH_POINT_POP_UP = "Text/PointUpUI";

    private const string REWARD_LABEL = "Reward";
    private const string BONUS_LABEL = "Bonus";

    private static float _nextRewardDistance;
    private static float _nextBonusDistance;
    private static float _lifeTimeDistance;

    private static float _lastDistance = float.NaN;
    private static float _lastAltitude = float.NaN;
    private static bool _isIndicatorShown;
    private static string _rewardLabel;

    static ScoreManager()
    {
        currentScore = PlayerPrefs.GetInt(PREF_PET_EXP, 0);
        highScore = PlayerPrefs.GetInt(PREF_HIGH_SCORE, 0);
        furthestDistanceTravelled = PlayerPrefs.GetFloat(PREF_FURTHEST_DISTANCE, 0f);
        _lifeTimeDistance = PlayerPrefs.GetFloat(PREF_LIFE_TIME_DISTANCE, 0f);
        _nextRewardDistance = PlayerPrefs.GetFloat(PREF_NEXT_REWARD_DISTANCE, Constants.REWARD_BOX_X_OFFSET);
        _nextBonusDistance = PlayerPrefs.GetFloat(PREF_NEXT_BONUS_DISTANCE, Constants.BONUS_PRIZE_REQUIRED_DISTANCE);
    }

    public static int currentScore { get; private set; }

    public static int highScore { get; private set; }

    public static double furthestDistanceTravelled { get; private set; }

    /// <summary>
    /// Exp upgrades add 10% a level up to 40%: 10 points give 11 at level 1.
    /// </summary>
    private static double expMultiplier
    {
        get
        {
            switch (PetData.expLevel)
            {
                case 0:
                    return 1d;
                case 1:
                    return 1d + Constants.LV1_EXP_UPGRADE;
                case 2:
                    return 1d + Constants.LV2_EXP_UPGRADE;
                case 3:
                    return 1d + Constants.LV3_EXP_UPGRADE;
                default:
                    return 1d + Constants.LV4_EXP_UPGRADE;
            }
        }
    }

    #region SCORE
    public static void OnScoreUpdated()
    {
        if (scoreUpdatedEvent != null)
        {
            scoreUpdatedEvent();
        }
    }

    /// <summary>
    /// With showPopUp the points fly from the pet to the score label and the label updates when
    /// they land (PopUpItem calls OnScoreUpdated); otherwise it updates at once.
    /// </summary>
    public static void AddScore(int points, bool showPopUp = false)
    {
        // The Confusion event stops exp for its duration.
        if (GameEventManager.noExp)
        {
            return;
        }

        currentScore += (int)(points * expMultiplier);
        if (currentScore > highScore)
        {
            highScore = currentScore;
            PlayerPrefs.SetInt(PREF_HIGH_SCORE, highScore);
        }
        PlayerPrefs.SetInt(PREF_PET_EXP, currentScore);

        LevelManager.CheckEvolution();

        if (showPopUp)
        {
            DoPointPopUp();
            return;
        }

        OnScoreUpdated();
    }

    private static void DoPointPopUp()
    {
        var popUpGO = NGUITools.AddChild(UIPopUps.myGO, Resources.Load<GameObject>(PATH_POINT_POP_UP));
        popUpGO.GetComponent<PopUpItem>().Init((Vector2)MyPet.tf.position);
    }

    /// <summary>
    /// A new pet starts from zero exp; the high score and the furthest distance stay, and the
    /// boxes start again from the beginning of the world.
    /// </summary>
    public static void ResetScore()
    {
        currentScore = 0;
        PlayerPrefs.SetInt(PREF_PET_EXP, currentScore);

        _nextRewardDistance = Constants.REWARD_BOX_X_OFFSET;
        _nextBonusDistance = Constants.BONUS_PRIZE_REQUIRED_DISTANCE;
        PlayerPrefs.SetFloat(PREF_NEXT_REWARD_DISTANCE, _nextRewardDistance);
        PlayerPrefs.SetFloat(PREF_NEXT_BONUS_DISTANCE, _nextBonusDistance);

        _lastDistance = float.NaN;
        _lastAltitude = float.NaN;

        OnScoreUpdated();
    }
    #endregion

    #region DISTANCE
    public static void UpdateAltitude(float altitude)
    {
        if (altitude == _lastAltitude)
        {
            return;
        }
        _lastAltitude = altitude;

        if (altitudeUpdatedEvent != null)
        {
            altitudeUpdatedEvent();
        }
    }

    /// <summary>
    /// Called every Game frame: follows the pet's distance, keeps the furthest one, drops the
    /// reward and bonus boxes REWARD_BOX_X_DROP_OFFSET ahead of the pet, and updates the indicator
    /// of the next box.
    /// </summary>
    public static void CheckDistance()
    {
        float distance = MyPet.distance;

        if (distance != _lastDistance)
        {
            _lastDistance = distance;

            if (distance > furthestDistanceTravelled)
            {
                furthestDistanceTravelled = distance;
                PlayerPrefs.SetFloat(PREF_FURTHEST_DISTANCE, distance);
            }

            if (distanceUpdatedEvent != null)
            {
                distanceUpdatedEvent();
            }
        }

        CheckDropBox(RewardBox.instance, _nextRewardDistance, distance);
        CheckDropBox(BonusBox.instance, _nextBonusDistance, distance);

        UpdateRewardIndicator(distance);
    }

    private static void CheckDropBox(RewardBox box, float boxDistance, float distance)
    {
        if (box == null || box.hasDropped || distance < boxDistance - Constants.REWARD_BOX_X_DROP_OFFSET)
        {
            return;
        }

        Vector3 offset = box.spawnOffset;
        offset.x = boxDistance - distance;
        box.UpdateOffset(offset);
        box.Toggle(true);
    }

    /// <summary>
    /// The indicator shows, while the pet moves, how far the nearer of the two boxes still is.
    /// </summary>
    private static void UpdateRewardIndicator(float distance)
    {
        bool isBonusNext = _nextBonusDistance < _nextRewardDistance;
        float nextDistance = isBonusNext ? _nextBonusDistance : _nextRewardDistance;
        string rewardLabel = isBonusNext ? BONUS_LABEL : REWARD_LABEL;

        bool isShown = MyPet.petMovement != null && MyPet.petMovement.isMoving;
        if (isShown != _isIndicatorShown)
        {
            _isIndicatorShown = isShown;
            // Showing again relabels it, since the top bar may have been rebuilt meanwhile.
            _rewardLabel = null;
            if (distanceIndicatorToggledEvent != null)
            {
                distanceIndicatorToggledEvent(isShown);
            }
        }

        if (!isShown)
        {
            return;
        }

        if (rewardLabel != _rewardLabel)
        {
            _rewardLabel = rewardLabel;
            if (onRewardEvent != null)
            {
                onRewardEvent(rewardLabel);
            }
        }

        float remaining = nextDistance - distance;
        if (rewardDistanceUpdatedEvent != null)
        {
            rewardDistanceUpdatedEvent(remaining > 0f ? remaining : 0f);
        }
    }

    public static void SetNextRewardDistance()
    {
        _nextRewardDistance = NextDistanceAfter(_nextRewardDistance, Constants.REWARD_BOX_X_OFFSET);
        PlayerPrefs.SetFloat(PREF_NEXT_REWARD_DISTANCE, _nextRewardDistance);
    }

    public static void SetNextBonusDistance()
    {
        _nextBonusDistance = NextDistanceAfter(_nextBonusDistance, Constants.BONUS_PRIZE_REQUIRED_DISTANCE);
        PlayerPrefs.SetFloat(PREF_NEXT_BONUS_DISTANCE, _nextBonusDistance);
    }

    /// <summary>
    /// The next box lies one step further, and always ahead of the pet.
    /// </summary>
    private static float NextDistanceAfter(float boxDistance, float step)
    {
        float next = boxDistance + step;
        while (next <= MyPet.distance)
        {
            next += step;
        }
        return next;
    }

    /// <summary>
    /// When a pet is replaced, the distance it reached joins the lifetime total, which goes to the
    /// Distance achievement; the furthest distance goes to the Distance leaderboard.
    /// </summary>
    public static void UpdateLifeTimeDistance()
    {
        if (MyPet.tf != null && MyPet.distance > 0f)
        {
            _lifeTimeDistance += MyPet.distance;
            PlayerPrefs.SetFloat(PREF_LIFE_TIME_DISTANCE, _lifeTimeDistance);
        }

        PlayGameGameManager.ReportOneOffAchievements(AchievementName.Distance, (long)_lifeTimeDistance);
        PlayGameGameManager.ReportLeaderboard(LeaderboardName.Distance, (long)furthestDistanceTravelled);
    }
    #endregion
}
