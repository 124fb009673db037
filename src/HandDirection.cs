/// <summary>
/// Three directions for a hand: bottom, left or right.
/// </summary>
public enum HandDirection
{
    Bottom,
    Left,
    Right,
    Up
}
