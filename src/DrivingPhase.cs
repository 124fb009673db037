/// <summary>
/// Current phase of a trip: taxiing at the airport, landing or flying.
/// </summary>
public enum DrivingPhase
{
    AirportDriving,
    Landing,
    Flying
}
