/// <summary>
/// Text names for the on-screen flight buttons, such as brake, up and down, turning, landing gear,
/// lights and seat belt, held as constants so that all code uses one shared spelling.
/// </summary>
public struct ButtonNames
{
    public const string brakeButton = "Brake";
    public const string upButton = "Up";
    public const string downButton = "Down";
    public const string rotateLeftButton = "RotateLeft";
    public const string rotateRightButton = "RotateRight";
    public const string turnLeftButton = "TurnLeft";
    public const string turnRightButton = "TurnRight";
    public const string landingGearButton = "LandingGear";
    public const string lightsOnButton = "Lights";
    public const string seatBeltOnButton = "SeatBelt";
}
