using UnityEngine;

/// <summary>
/// Runs a pause popup whose resume button closes it.
/// </summary>
public class TutorialPausePopup : GenericPopup
{
    public override void PerformClickActionsPopup(GameObject button, int id = 0)
    {
        base.PerformClickActionsPopup(button,id);

        if (button.name == "ResumeButton")
        {
            ClosePopup();
        }

    }
}
