/// <summary>
/// Distance is 0, so _LastDoNotUse equals 1, the number of leaderboards.
/// </summary>
public enum LeaderboardName {
    Distance,

    _LastDoNotUse   //This line will be used for the length of array
}
