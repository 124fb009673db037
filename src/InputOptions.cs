/// <summary>
/// Input methods a player can pick: keyboard, joystick, arrows or tilt.
/// </summary>
public enum InputOptions
{
    Keyboard,
    Joystick,
    Arrows,
    Tilt
}
