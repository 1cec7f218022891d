/// <summary>
/// Lists the mutation kinds Leg, Wing, Head and Limb, plus Any.
/// </summary>
public enum MutationType {
    Leg,
    Wing,
    Head,
    Limb,
    Any
}
