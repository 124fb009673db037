/*
 * Runs the acceleration tutorial step. Start sets the text and hides the pointing hand.
 * EnablePopup shows the hand at the acceleration control's start point with its "Green" animation.
 * Closing destroys the hand, and destroying the popup shows the drive-to-destination hint.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialAcceleration : GenericPopup
{
    [SerializeField] private Text mainText;
    [SerializeField] private Transform hand;

    public override void Start()
    {
        base.Start();
        hand.gameObject.SetActive(false);
        mainText.text = TextLoaderManager.GetText(TextIds.SetAcceleration.ToString(),true);
    }

    public override void EnablePopup()
    {
        base.EnablePopup();
        hand.gameObject.SetActive(true);
        // The position is read each time the popup is enabled, so the hand follows the control's
        // current start point.
        hand.transform.position = AccelerationScript.Instance.GetStartpoz();
        hand.GetComponent<Animator>().SetTrigger("Green");
    }

    public override void PerformClickActionsPopup(GameObject button, int id = 0)
    {
        base.PerformClickActionsPopup(button,id);

      
        if (button.name == "CloseButton")
        {
            ClosePopup();
            Destroy(hand.gameObject);
        }
    }

    public override void OnDestroy()
    {
        // When the popup object is destroyed, shows the next on-screen hint with the WarningNormal
        // sound before base cleanup.
        InGameInterface.TriggerShowTextEvent(TextLoaderManager.GetText(TextIds.DriveToDestination.ToString(), true), 1, SoundNames.WarningNormal);
        base.OnDestroy();
    }
}
