/// <summary>
/// Landing assistance level: none set, autoland, guided, or no help.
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
