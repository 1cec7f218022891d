/// <summary>
/// Lists the thirteen top-level states, from MainMenu to VideoAd.
/// </summary>
public enum State {
    MainMenu,
    Shop,
    Game,
    Dying,
    Dead,
    GameEnd,
    Revive,
    Score,
    GameMenu,
    GameEvent,
    Energy,
    HouseAd,
    VideoAd
}
