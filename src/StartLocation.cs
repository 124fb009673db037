/// <summary>
/// Where play begins: the title screen or directly in the game.
/// </summary>
public enum StartLocation
{
    TitleScreen,
    Game
}
