/*
 * Shows the welcome title and the get-licence text. The close button only closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialGetLicence : GenericPopup
{
    [SerializeField] private Text titleText;
    [SerializeField] private Text mainText;

    public override void Start()
    {
        base.Start();
        // Both texts are looked up once at Start through the text loader.
        titleText.text = TextLoaderManager.GetText(TextIds.Welcome.ToString(), true);
        mainText.text = TextLoaderManager.GetText(TextIds.GetLicence.ToString(), true);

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
