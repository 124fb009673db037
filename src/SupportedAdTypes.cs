/// <summary>
/// Ad formats, with None as value 0 and therefore the default.
/// </summary>
public enum SupportedAdTypes
{
    None,
    Banner,
    Interstitial,
    Rewarded
}
