/// <summary>
/// Names of the game's Unity scenes, including the AR scene.
/// </summary>
public enum SceneNames
{
    MainScene,
    TitleScreen,
    Garage,
    Game,
    ARScene 

}
