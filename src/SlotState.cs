/// <summary>
/// Describes a slot as locked, empty, taken, or taken and locked.
/// </summary>
public enum SlotState {
    Locked,
    Empty,
    Taken,
    TakenLocked,
}
