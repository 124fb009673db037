/// <summary>
/// How an interface appears: behind a loading screen or through its own animation.
/// </summary>
public enum InterfaceLoadingType
{
    UseLoadingScreen,
    UseInterfaceAnimation
}
