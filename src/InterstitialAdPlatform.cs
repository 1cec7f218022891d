/// <summary>
/// Members start at 1, so _LastDoNotUse is 3 and index 0 goes unused.
/// </summary>
internal enum InterstitialAdPlatform {
    Admob = 1,
    Chartboost = 2,

    _LastDoNotUse   //This line will be used for the length of array
}
