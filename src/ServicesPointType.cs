/// <summary>
/// Game points tagged for services: take-off, mission complete and mission selection.
/// </summary>
public enum ServicesPointType
{
    TakeOff, 
    MissionComplete,
    SelectMission
}
