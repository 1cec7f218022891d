/*
 * Connects the game to Google Play Games through the Prime31 plugin, listening to GPGManager
 * callbacks and sending requests through PlayGameServices. Awake stores the component as a static
 * instance, hooks the callbacks and resets per-leaderboard state, and Start can try a silent
 * sign-in. A successful sign-in requests each leaderboard's player score, can download top scores
 * and sends high scores cached while signed out. Leaderboards and achievements are addressed by
 * enum index into serialized id arrays, and score callbacks map ids back to those enums before
 * raising static events. Achievement progress is kept locally in AchievementInfo entries and
 * reconciled with the service's metadata when it reloads.
 */
using Prime31;
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

public class PlayGameGameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the static methods read it without a null check (except GetAchievementInfo),
    /// so they need an awakened instance in the scene.
    /// </summary>
    private static PlayGameGameManager _instance;
    [SerializeField]
    private string[] _leaderboardIdIOSArray;

    [SerializeField]
    private string[] _leaderboardIdAndroidArray;

    [SerializeField]
    private AchievementInfo[] _achievementInfoArray;

    public bool loginOnStart = true;
    public bool loadTopScores;
    public bool debugMode;
    public int numTopScores = 10;

    public static event UnityAction<LeaderboardName, long> onMyScoreLoadedEvent;

    public static event UnityAction<LeaderboardName, List<long>> onTopScoresLoadedEvent;

    private static TimeScope _curRetrivingTimeScope = TimeScope.AllTime;

    /// <summary>
    /// Set in Awake to one false entry per LeaderboardName.
    /// </summary>
    private static Dictionary<LeaderboardName, bool> _isMyScoreLoadedDict = new Dictionary<LeaderboardName, bool>();

    private string[] leaderboardInfoArray
    {
        get
        {
            // Only the Android ids are used; index i must hold the id for LeaderboardName value i.
            return this._leaderboardIdAndroidArray;
        }
    }

    public static bool isAuthenticated = false;

    /// <summary>
    /// Once a sign-in fails, only a forced TryAuthentication call reaches the service again.
    /// </summary>
    private static bool isLastAuthenticationFailed = false;

    private void Awake()
    {
        // The last component to wake becomes the instance every static method uses.
        _instance = this;

        GPGManager.authenticationSucceededEvent += this.OnAuthenticationSucceeded;
        GPGManager.authenticationFailedEvent += OnAutheticationFailed;
        GPGManager.loadScoresSucceededEvent += ProcessTopScores;
        GPGManager.loadCurrentPlayerLeaderboardScoreSucceededEvent += ProcessMyScore;
        GPGManager.reloadDataForKeySucceededEvent += LoadOnlineAchievements;

        // Loops over values 0 up to _LastDoNotUse, which relies on LeaderboardName values running
        // contiguously from zero; the same loop appears throughout.
        for (int i = 0; i < (int)LeaderboardName._LastDoNotUse; i++)
        {
            _isMyScoreLoadedDict[(LeaderboardName)i] = false;
        }
    }

    private void OnDestroy()
    {
        // Unhooks the same handlers so the plugin's static events stop reaching this component.
        GPGManager.authenticationSucceededEvent -= this.OnAuthenticationSucceeded;
        GPGManager.authenticationFailedEvent -= OnAutheticationFailed;
        GPGManager.loadScoresSucceededEvent -= ProcessTopScores;
        GPGManager.loadCurrentPlayerLeaderboardScoreSucceededEvent -= ProcessMyScore;
        GPGManager.reloadDataForKeySucceededEvent -= LoadOnlineAchievements;
    }

    // Use this for initialization
    void Start()
    {
        if (loginOnStart)
        {
            TryAuthentication();
        }
    }

    public static void TryAuthentication(bool forceMode = false)
    {
        if (_instance.debugMode)
            Debug.Log("GameCenterPlayGamesManager - DoAuthentication(" + forceMode + ")");

        if (isAuthenticated)
            return;

        if (isLastAuthenticationFailed && !forceMode)
            return;

        // A forced call uses the interactive authenticate; otherwise only the silent attempt is
        // made.
        if (forceMode)
            PlayGameServices.authenticate();
        else
            PlayGameServices.attemptSilentAuthentication();
    }


    void OnAuthenticationSucceeded(string param)
    {
        if (debugMode)
            Debug.Log(string.Format("GameCenterPlayGamesManager:OnAuthenticationSucceeded({0}) - isAuthenticated:{1}", param, isAuthenticated));

        // Repeated success callbacks are ignored, so the requests below run once.
        if (isAuthenticated)
            return;

        ProcessAuthenticationSucceeded();
        for (int i = 0; i < (int)LeaderboardName._LastDoNotUse; i++)
        {
            // Asks for the player's all-time score on every leaderboard; the results arrive
            // through ProcessMyScore.
            PlayGameServices.loadCurrentPlayerLeaderboardScore(_instance.leaderboardInfoArray[i], GPGLeaderboardTimeScope.AllTime, false);
        }

        // Runs after isAuthenticated is set, because ReportLeaderboard only caches scores while
        // signed out.
        CheckOfflineHighScores();
    }

    void ProcessAuthenticationSucceeded()
    {
        isAuthenticated = true;

        if (loadTopScores)
            DownloadAllLeaderboardTopScores(TimeScope.AllTime);
    }

    static void OnAutheticationFailed(string error)
    {
        isLastAuthenticationFailed = true;
    }

    static void ProcessTopScores(List<GPGScore> scores)
    {
        if (_instance.debugMode)
        {
            Debug.Log(string.Format("GameCenterPlayGameManager:ProcessTopScores({0}) - _curRetrivingTimeScope: {1}", scores.Count, _curRetrivingTimeScope));
            Utils.logObject(scores);
        }

        // The batch is assigned to a leaderboard by the id of its first score, so one response is
        // taken to hold a single leaderboard.
        if (scores == null || scores.Count == 0)
            return;

        LeaderboardName ln = GetLeaderboardName(scores[0]);

        DoProcessTopScores(ln, GetScoresList(scores));
    }

    static void DoProcessTopScores(LeaderboardName leaderboardName, List<long> scores)
    {
        if (onTopScoresLoadedEvent != null)
            onTopScoresLoadedEvent(leaderboardName, scores);
    }

    static void ProcessMyScore(GPGScore score)
    {
        LeaderboardName ln = GetLeaderboardName(score);

        // Scores whose id is not in the array map to _LastDoNotUse and are ignored.
        if (ln == LeaderboardName._LastDoNotUse)
            return;

        // Only the first score per leaderboard since Awake raises onMyScoreLoadedEvent; later
        // callbacks for it are dropped.
        if (_isMyScoreLoadedDict[ln])
            return;

        _isMyScoreLoadedDict[ln] = true;

        if (_instance.debugMode)
        {
            Debug.Log("GameCenterPlayGamesManager:ProcessMyScore()");
            Utils.logObject(score);
        }

        DoMyScoreLoaded(ln, score.value);
    }

    static void DoMyScoreLoaded(LeaderboardName leaderboardName, long score)
    {
        if (onMyScoreLoadedEvent != null)
            onMyScoreLoadedEvent(leaderboardName, score);
    }

    public static void ShowLeaderboards()
    {
        PlayGameServices.showLeaderboards();
    }

    public static void ShowLeaderboard(LeaderboardName leaderboardName, TimeScope timeScope = TimeScope.AllTime)
    {
        PlayGameServices.showLeaderboard(_instance.leaderboardInfoArray[(int)leaderboardName]);
    }

    public static void ShowAchievements()
    {
        PlayGameServices.showAchievements();
    }

    public static void ShowCustomNotificationBanner(string title, string message, float duration)
    {
    }

    public static void DownloadAllLeaderboardTopScores(TimeScope ts)
    {
        if (_instance.debugMode)
            Debug.LogFormat("GameCenterPlayGamesManager:DownloadAllLeaderboardTopScores({0})", ts);

        for (int i = 0; i < (int)LeaderboardName._LastDoNotUse; i++)
        {
            DownloadLeaderboardTopScores((LeaderboardName)i, ts);
        }
    }

    public static void DownloadLeaderboardTopScores(LeaderboardName ln, TimeScope ts = TimeScope.AllTime)
    {
        if (_instance.debugMode)
            Debug.LogFormat("GameCenterPlayGamesManager:DownloadLeaderboardTopScores({0},{1})", ln, ts);

        // Results come back through loadScoresSucceededEvent into ProcessTopScores.
        PlayGameServices.loadScoresForLeaderboard(_instance.leaderboardInfoArray[(int)ln], TimeScope2GPGLeaderboardTimeScope(ts), false, false);
    }

    public static void ReportLeaderboard(LeaderboardName leaderboardName, long score)
    {
        // While signed out the score is cached and sent at the next sign-in.
        if (!isAuthenticated)
        {
            SetCachedHighScore(leaderboardName, (int)score);
            return;
        }

        int lnInt = (int)leaderboardName;
        // An index past the configured id array is logged and dropped instead of throwing.
        if (lnInt >= _instance.leaderboardInfoArray.Length)
        {
            Debug.Log(string.Format("GameCenterPlayGameManager:ReportSurvivalScore - leaderboard index ({0}) out of bound.", lnInt));
            return;
        }

        if (_instance.debugMode)
            Debug.Log(string.Format("GameCenterPlayGameManager:ReportSurvivalScore({0},{1})", leaderboardName, score));
        PlayGameServices.submitScore(_instance.leaderboardInfoArray[lnInt], score, string.Empty);
    }

    const string PREF_CACHED_HIGH_SCORE = "PlayGameCenterCachedHighScore";
    static long GetCachedHighScore(LeaderboardName ln)
    {
        // The key is the prefix plus the enum name; a missing key reads as 0, which the flush
        // treats as nothing cached.
        return PlayerPrefs.GetInt(PREF_CACHED_HIGH_SCORE + ln.ToString());
    }
    static void SetCachedHighScore(LeaderboardName ln, int value)
    {
        // Keeps only a higher value.
        if (value > GetCachedHighScore(ln))
            PlayerPrefs.SetInt(PREF_CACHED_HIGH_SCORE + ln.ToString(), value);
    }

    static void CheckOfflineHighScores()
    {
        for (int i = 0; i < (int)LeaderboardName._LastDoNotUse; i++)
        {
            LeaderboardName ln = (LeaderboardName)i;
            long cachedHighscore = GetCachedHighScore(ln);
            // A cached 0 means nothing is pending; after a score is submitted its slot is set back
            // to 0 so it is not resent.
            if (cachedHighscore > 0)
            {
                Debug.Log(string.Format("GameCenterPlayGamesManager:CheckOfflineHighscores - Report a offline {0} score: {1}",
                    ln, cachedHighscore));
                ReportLeaderboard(ln, cachedHighscore);
                PlayerPrefs.SetInt(PREF_CACHED_HIGH_SCORE + ln.ToString(), 0);
            }
        }
    }

    public static void ReportAchievements(AchievementName achievementName, int totalOrIncrement = 1)
    {
        // Unlike leaderboard scores, achievements are not cached while signed out; such a call
        // changes nothing.
        if (!isAuthenticated)
            return;

        int anInt = (int)achievementName;
        if (anInt >= _instance._achievementInfoArray.Length)
        {
            Debug.Log(string.Format("GameCenterPlayGameManager:ReportAchievements - achievement index ({0}) out of bound.", anInt));
            return;
        }

        if (_instance.debugMode)
            Debug.Log(string.Format("GameCenterPlayGamesManager:ReportAchievements({0},{1})", achievementName, totalOrIncrement));

        // AchievementInfo is a reference type (GetAchievementInfo can return null), so changes
        // through ai update the stored entry.
        AchievementInfo ai = _instance._achievementInfoArray[anInt];
        if (ai.isIncrement)
            ai.currentCompleted += totalOrIncrement;
        else
            ai.currentCompleted = totalOrIncrement;

        // requirementArray and achievementIdAndroidArray are parallel, one entry per tier.
        // Incremental tiers with requirement 1 are unlocked outright, and the other incremental
        // tiers get the same increment on the service. Set-value tiers unlock once the total
        // reaches their requirement, e.g. requirements {10, 50} and a total of 30 unlock only the
        // first.
        for (int i = 0, _len = ai.requirementArray.Length; i < _len; i++)
        {
            if (ai.isIncrement)
            {
                if (ai.requirementArray[i] == 1)
                    PlayGameServices.unlockAchievement(ai.achievementIdAndroidArray[i], true);
                else
                    PlayGameServices.incrementAchievement(ai.achievementIdAndroidArray[i], totalOrIncrement);
            }
            else
            {
                if (ai.currentCompleted >= ai.requirementArray[i])
                    PlayGameServices.unlockAchievement(ai.achievementIdAndroidArray[i], true);
            }
        }
    }

    public static void ReportOneOffAchievements(AchievementName achievementName, long total)
    {
        if (!isAuthenticated)
            return;

        int anInt = (int)achievementName;
        if (anInt >= _instance._achievementInfoArray.Length)
        {
            Debug.Log(string.Format("GameCenterPlayGameManager:ReportOneOffAchievements - achievement index ({0}) out of bound.", anInt));
            return;
        }

        if (_instance.debugMode)
            Debug.Log(string.Format("GameCenterPlayGamesManager:ReportOneOffAchievements({0},{1})", achievementName, total));

        AchievementInfo ai = _instance._achievementInfoArray[anInt];

        // Checks the given total against each tier without touching currentCompleted, e.g. 50 with
        // requirements {10, 50, 100} unlocks the first two.
        for (int i = 0, _len = ai.requirementArray.Length; i < _len; i++)
        {
            if (total >= ai.requirementArray[i])
            {
                PlayGameServices.unlockAchievement(ai.achievementIdAndroidArray[i], true);
            }
        }
    }

    static void LoadOnlineAchievements(string key)
    {
        // Reacts only when the plugin reports the all-achievement-metadata key as reloaded.
        if (key != "GPGModelAllAchievementMetadataKey")
            return;

        if (_instance.debugMode)
            Debug.Log("GameCenterPlayGamesManager:LoadOnlineAchievements()");

        List<GPGAchievementMetadata> achievementMetadatas = PlayGameServices.getAllAchievementMetadata();

        if (_instance.debugMode)
        {
            Debug.Log(string.Format("GameCenterPlayGamesManager:LoadOnlineAchievements - achievementMetadatas.Count={0}:", achievementMetadatas.Count));
            Prime31.Utils.logObject(achievementMetadatas);
        }

        // Matches each online achievement id against every tier id of every local entry.
        foreach (var agm in achievementMetadatas)
        {
            foreach (var ai in _instance._achievementInfoArray)
            {
                for (int i = 0, _len = ai.requirementArray.Length; i < _len; i++)
                {
                    if (agm.achievementId == ai.achievementIdAndroidArray[i])
                    {
                        if (ai.isIncrement)
                        {
                            // Incremental progress moves to the higher side: local 12 against
                            // online 8 sends an increment of 4, while local 5 against online 8
                            // sets local to 8.
                            if (ai.currentCompleted > agm.completedSteps)
                                PlayGameServices.incrementAchievement(ai.achievementIdAndroidArray[i], ai.currentCompleted - agm.completedSteps);
                            else if (ai.currentCompleted < agm.completedSteps)
                                ai.currentCompleted = agm.completedSteps;
                        }
                        else
                        {
                            // Set-value tiers already reached locally are unlocked again on the
                            // service.
                            if (ai.currentCompleted >= ai.requirementArray[i])
                                PlayGameServices.unlockAchievement(ai.achievementIdAndroidArray[i], true);
                        }
                    }
                }
            }
        }
    }

    public static AchievementInfo GetAchievementInfo(AchievementName achievementName)
    {
        // The one lookup that tolerates a missing instance, returning null instead.
        if (_instance == null)
            return null;

        int anInt = (int)achievementName;
        if (anInt >= _instance._achievementInfoArray.Length)
        {
            Debug.Log(string.Format("GameCenterPlayGameManager:GetAchievementInfo - achievement index ({0}) out of bound.", anInt));
            return null;
        }

        return _instance._achievementInfoArray[anInt];
    }

    public static void SetAchievementInfoCurrentCompleted(AchievementName achievementName, int score)
    {
        var ai = GetAchievementInfo(achievementName);
        if (ai == null)
            return;

        // Only the local count changes; nothing is sent until a later report or metadata reload.
        ai.currentCompleted = score;
    }

    static GPGLeaderboardTimeScope TimeScope2GPGLeaderboardTimeScope(TimeScope timeScope)
    {
        // Shifts the numeric value up by one, e.g. TimeScope value 0 becomes
        // GPGLeaderboardTimeScope value 1, so the two enums must keep that offset.
        return (GPGLeaderboardTimeScope)((int)timeScope + 1);
    }

    /// <summary>
    /// Linear search of the id array; _LastDoNotUse doubles as the not-found result.
    /// </summary>
    static LeaderboardName GetLeaderboardName(GPGScore gScore)
    {
        for (int i = 0; i < (int)LeaderboardName._LastDoNotUse; i++)
        {
            if (gScore.leaderboardId == _instance.leaderboardInfoArray[i])
                return (LeaderboardName)i;
        }
        return LeaderboardName._LastDoNotUse;
    }

    /// <summary>
    /// Copies score values in the order the service returned them.
    /// </summary>
    static List<long> GetScoresList(List<GPGScore> gScores)
    {
        List<long> scores = new List<long>();

        foreach (var gSocre in gScores)
        {
            scores.Add(gSocre.value);
        }

        return scores;
    }
}
