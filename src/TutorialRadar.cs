/*
 * Explains the radar with a main text and three localized labels: direction, path and destination.
 * The close button only closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialRadar : GenericPopup
{
    [SerializeField] private Text mainText;
    [SerializeField] private Text directionText;
    [SerializeField] private Text pathText;
    [SerializeField] private Text destinationText;

    public override void Start()
    {
        base.Start();

        // The labels are filled once after base.Start and are not updated if the language changes
        // while the popup is open.
        mainText.text = TextLoaderManager.GetText(TextIds.TutorialRadar.ToString(),true);
        directionText.text = TextLoaderManager.GetText(TextIds.Direction.ToString(), true);
        pathText.text = TextLoaderManager.GetText(TextIds.Path.ToString(), true);
        destinationText.text = TextLoaderManager.GetText(TextIds.Destination.ToString(), true);
    }

    public override void PerformClickActionsPopup(GameObject button, int id = 0)
    {
        base.PerformClickActionsPopup(button,id);

       
        if (button.name == "CloseButton")
        {
          
            ClosePopup();
        }
    }
}
