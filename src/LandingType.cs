/// <summary>
/// Landing assistance level: none set (also unguided), autoland, guided, no help, or ILS.
/// </summary>
public enum LandingType
{
    None,
    Autoland,
    Guided,
    NoHelp,
    Unguided = None,
    ILS
}
