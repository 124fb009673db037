/*
 * Shows the tutorial-complete and pilot-license texts. Closing the popup finishes the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialComplete : GenericPopup
{
    [SerializeField] private Text mainText;
    [SerializeField] private Text pilotText;

    public override void Start()
    {
        base.Start();
        mainText.text = TextLoaderManager.GetText(TextIds.TutorialComplete.ToString(),true);
        pilotText.text = TextLoaderManager.GetText(TextIds.PilotLicense.ToString(), true);
    }

    public override void PerformClickActionsPopup(GameObject button, int id = 0)
    {
        base.PerformClickActionsPopup(button,id);
        if (button.name == "CloseButton")
        {
            // Passes false for the enable-interface flag and runs LevelComplete as the action once
            // the popup has closed.
            ClosePopup(false, () => {
                LevelManager.Instance.inGameInterface.LevelComplete();
            });
        }
    }
}
