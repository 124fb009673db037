/// <summary>
/// Four directions for a hand: bottom, left, right or up.
/// </summary>
public enum HandDirection
{
    Bottom,
    Left,
    Right,
    Up
}
