/// <summary>
/// Precipitation intensity: light, medium or heavy, numbered 0 to 2.
/// </summary>
public enum PrecipitationLevel
{
    Light,
    Medium,
    Heavy
}
