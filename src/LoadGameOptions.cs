/// <summary>
/// How a game session is loaded: default, new game, checkpoint, after a crash, or after a plane
/// change.
/// </summary>
public enum LoadGameOptions
{
    Default,
    NewGame,
    LoadFromCheckpoint,
    CrashedOnDestination,
    CrashedAnywhere,
    PlaneChanged
}
