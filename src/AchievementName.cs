/// <summary>
/// Entries before _LastDoNotUse get 0 to 5, so its value 6 is the count.
/// </summary>
public enum AchievementName {
    Distance,
    Mutations,
    WingMutations,
    LegMutations,
    HeadMutations,
    LimbMutations,

    _LastDoNotUse   //This line will be used for the length of array
}
