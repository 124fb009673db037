/// <summary>
/// Progress stage of a level: started, completed or failed.
/// </summary>
public enum LevelStatus
{
    Start,
    Complete,
    Fail
}
