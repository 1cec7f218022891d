/// <summary>
/// Lists the twelve handbook entry kinds, in order from Bored to Wing.
/// </summary>
public enum HandbookType {
    Bored,
    Evolution,
    Starvation,
    HitTop,
    Limb,
    Overpoke,
    Shower,
    Sick,
    Insomnia,
    Leg,
    Head,
    Wing
}
