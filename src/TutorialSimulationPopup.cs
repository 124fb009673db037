/*
 * Lets the player choose between the normal and simulation control types. Each button logs a
 * "Mode:" analytics event, stores the choice in the settings manager, and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialSimulationPopup : GenericPopup
{
    [SerializeField] private Text titleText;
    [SerializeField] private Text normal;
    [SerializeField] private Text simulation;

    public override void Start()
    {
        base.Start();

        titleText.text = TextLoaderManager.GetText(TextIds.ChooseControlType.ToString(), true);
        normal.text =TextLoaderManager.GetText(TextIds.Normal.ToString(), true);
        simulation.text = TextLoaderManager.GetText(TextIds.Simulation.ToString(), true);
        
    }

    public override void PerformClickActionsPopup(GameObject button, int id = 0)
    {
        base.PerformClickActionsPopup(button,id);
        if (button.name == "NormalMode")
        {
            // The event is sent before the setting changes, and both happen before the popup
            // closes.
            GameManager.Instance.Analytics.NewDesignEvent("Mode:Normal");
            GameManager.Instance.SettingsManager.SelectedControlType = GeneralControlType.Normal;
            ClosePopup();
        }

        if (button.name == "SimulationMode")
        {
            GameManager.Instance.Analytics.NewDesignEvent("Mode:Simulation");
            GameManager.Instance.SettingsManager.SelectedControlType = GeneralControlType.Simulation;
            ClosePopup();
        }
    }
}
