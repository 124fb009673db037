/// <summary>
/// Garage camera viewpoints: default, either wing, body or tail.
/// </summary>
public enum GarageCameraPosition
{
    Default,
    LeftWing,
    RightWing,
    Body,
    Tail,
    Start = Default
}
