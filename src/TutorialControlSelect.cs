/*
 * Lets the player pick the input scheme: arrows, tilt or joystick. Each button stores its choice
 * in the settings manager and closes. The close override reports the selected input to analytics.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialControlSelect : GenericPopup
{
    [SerializeField] private Text titleText;

    public override void Start()
    {
        base.Start();

        titleText.text = TextLoaderManager.GetText(TextIds.ChooseControl.ToString(), true);
    }

    public override void PerformClickActionsPopup(GameObject button, int id = 0)
    {
        base.PerformClickActionsPopup(button,id);
        if (button.name == "ArrowsButton")
        {
            GameManager.Instance.SettingsManager.SelectedInput = InputOptions.Arrows;
            ClosePopup();
        }

        if (button.name == "TiltButton")
        {
            GameManager.Instance.SettingsManager.SelectedInput = InputOptions.Tilt;
            ClosePopup();
        }

        if (button.name == "JoystickButton")
        {
            GameManager.Instance.SettingsManager.SelectedInput = InputOptions.Joystick;
            ClosePopup();
        }
    }

    /// <summary>
    /// Every close sends a "Controls:" design event. Because it reads the setting at close time, a
    /// close by any path other than the three buttons reports the input that was already set.
    /// </summary>
    public override void ClosePopup(bool _enableInterface = true, UnityEngine.Events.UnityAction actionWhenPopupCLoses = null)
    {
        GameManager.Instance.Analytics.NewDesignEvent("Controls:" + GameManager.Instance.SettingsManager.SelectedInput);
        base.ClosePopup(_enableInterface, actionWhenPopupCLoses);
    }

}
