/*
 * Shows the localized joystick-to-lift tutorial text. The close button only closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPressJoystickToLift : GenericPopup
{
    [SerializeField]
    private Text mainText;

    public override void Start()
    {
        base.Start();
        mainText.text = TextLoaderManager.GetText(TextIds.PressJoystickToLift.ToString(), true);
    }

    public override void PerformClickActionsPopup(GameObject button, int id = 0)
    {
        base.PerformClickActionsPopup(button, id);


        if (button.name == "CloseButton")
        {

            ClosePopup();
        }
    }
}
