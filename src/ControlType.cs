/// <summary>
/// Steering control scheme: yoke, joystick, or the two combined.
/// </summary>
public enum ControlType
{
    Yoke, 
    Joystick,
    Combined,
    Steerwheel
}
