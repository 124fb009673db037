/// <summary>
/// Chooses between a fixed banner and a smart banner for ads.
/// </summary>
public enum BannerType
{
    Banner,
    SmartBanner
}
