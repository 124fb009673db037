/// <summary>
/// Names the main screen interfaces, from the title screen to the AR view.
/// </summary>
public enum GUIInterfaceNames
{
    TitleScreenInterface,
    InGameInterface,
    GarageInterface,
    MapInterface,
    BuyPlanesInterface,
    CustomizeInterface,
    CustomizeTextInterface,
    CustomizePaintInterface,
    ARInterface
}
