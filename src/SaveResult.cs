/// <summary>
/// Outcome of a save or load; EmptyData is kept separate from Error.
/// </summary>
public enum SaveResult
{
    Success,
    Error,
    EmptyData
}
