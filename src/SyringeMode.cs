/// <summary>
/// Names the syringe modes Fuse, Use, Menu and Close.
/// </summary>
public enum SyringeMode {
    Fuse,
    Use,
    Menu,
    Close
}
