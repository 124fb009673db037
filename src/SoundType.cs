/// <summary>
/// Engine sound kinds: start, stop, loop and interior.
/// </summary>
public enum SoundType
{
    StartEngine,
    StopEngine,
    LoopEngine,
    InteriorEngine
}
