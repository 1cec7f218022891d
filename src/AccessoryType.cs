/// <summary>
/// Names the three places an accessory can go: Mouth, Eyes or Head.
/// </summary>
public enum AccessoryType {
    Mouth,
    Eyes,
    Head,
}
