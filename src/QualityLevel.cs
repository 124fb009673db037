/// <summary>
/// Enum for changing several quality settings at once.
/// </summary>
public enum QualityLevel
{
    /// <summary>
    /// Low is 0, so an unset QualityLevel field starts at Low.
    /// </summary>
    Low,
    Medium,
    High
}
