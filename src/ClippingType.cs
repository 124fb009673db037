/// <summary>
/// Cockpit indicators that blink: seat belt, landing gear, altitude and ground text.
/// </summary>
public enum ClippingType
{
    SeatBeltBlinking,
    LangingGearBlinking,
    AltitudeTextBlinking,
    GroundTextBlinking

}
