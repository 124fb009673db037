/// <summary>
/// Overall flight handling mode: normal or simulation.
/// </summary>
public enum GeneralControlType
{
    Normal,
    Simulation

}
