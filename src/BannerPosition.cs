/// <summary>
/// Screen edge, top or bottom, where an ad banner is placed.
/// </summary>
public enum BannerPosition
{
    TOP,
    BOTTOM
}
