/// <summary>
/// Lists the reward kinds, with None last; ScreenSide below names the four screen edges.
/// </summary>
public enum RewardType { 
    Poop,
    Syringe,
    
    Stamina,
    Life,
    SkinnerUnlock,
    Background,
    None,
}
public enum ScreenSide { 
    Left,
    Right,
    Top,
    Bot
}
