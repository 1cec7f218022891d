/// <summary>
/// Distinguishes normal poop from golden poop.
/// </summary>
public enum PoopType {
    NormalPoop,
    GoldenPoop
}
