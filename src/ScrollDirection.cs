/// <summary>
/// Names the scroll directions Right, Left and Center.
/// </summary>
public enum ScrollDirection { 
    Right,
    Left, 
    Center
}
