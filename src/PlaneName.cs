/// <summary>
/// The fifteen plane models; values run from 0 in listed order, so reordering the list renumbers
/// them.
/// </summary>
public enum PlaneName
{
    Ev55,        
    Fokker,
    Bombardier,
    Embraer195,
    AirbusA350,
    Boeing777,
    Boeing747,
    AirbusA380,
    Concorde,  
    Antonov,
    GulfstreamG150,
    Beluga,
    SpaceShuttleCarrier,
    AirForceOne,
    CessnaCitationX
}
