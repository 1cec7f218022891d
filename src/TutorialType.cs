/// <summary>
/// None is 7, so a default TutorialType is Boredom, not None.
/// </summary>
public enum TutorialType {
    Boredom,
    Hygene,
    Sleep,
    Hunger,
    Sickness,
    Reward,
    End,
    None,
}
