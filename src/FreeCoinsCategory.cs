/// <summary>
/// Actions that can earn free coins: installing a game or following social pages.
/// </summary>
public enum FreeCoinsCategory
{
    InstallGame,
    SubscribeYoutube,
    SubscribeInstagram,
    LikeFacebook
}
