/// <summary>
/// Lists the clothing slots, keeping Eye and Eyes as separate values.
/// </summary>
public enum ClothingType {
    Head,
    Eye,
    Eyes,
    Mask,
    Pupil,
}
