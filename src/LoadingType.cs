/// <summary>
/// What is being loaded: a scene, an interface or a popup.
/// </summary>
public enum LoadingType
{
    Scene,
    Interface,
    Popup
}
