/// <summary>
/// Two acceleration modes, Rotaton and Linear, numbered 0 and 1.
/// </summary>
public enum AccelerationType
{
    Rotaton,
    Linear,
    Rotate = Rotaton
}
