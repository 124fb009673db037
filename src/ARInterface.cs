/*
 * Handles the AR screen's back button. Depending on the static startLocation, it loads either the
 * title screen or the game scene, using a loading screen.
 */
using UnityEngine;

public class ARInterface : GenericInterfaceController
{
    public static StartLocation startLocation;

    public override void PerformClickActions(GameObject button, int id)
    {
        base.PerformClickActions(button, id);

        if (button.name == "BackButton")
        {
            Debug.Log(startLocation);
            // Any value other than TitleScreen leads back to the Game scene.
            if (startLocation == StartLocation.TitleScreen)
                AssetsLoader.Load(SceneNames.TitleScreen.ToString(), GUIInterfaceNames.TitleScreenInterface.ToString(), InterfaceLoadingType.UseLoadingScreen, false);
            else
                AssetsLoader.Load(SceneNames.Game.ToString(), GUIInterfaceNames.InGameInterface.ToString(), InterfaceLoadingType.UseLoadingScreen, false);
        }
    }
}
