/// <summary>
/// Steering control scheme: yoke, joystick, the two combined, or steering wheel.
/// </summary>
public enum ControlType
{
    Yoke, 
    Joystick,
    Combined,
    Steerwheel
}
