/*
 * Shows the follow-circles tutorial once. Destroying it starts the landing sequence.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialFollowCircles : GenericPopup
{
    [SerializeField] private Text mainText;

    public override void Start()
    {
        Debug.Log("TUTORIAL START");
        // Marked as seen at the start, before the player closes the popup, so the flag is set even
        // if it never closes normally.
        GameStatus.MarkAsSeen(ShowOneTime.TutorialFollowCircles);
        base.Start();
        mainText.text = TextLoaderManager.GetText(TextIds.TutorialFollowCircles.ToString(),true);
    }

    public override void PerformClickActionsPopup(GameObject button, int id = 0)
    {
        base.PerformClickActionsPopup(button,id);

      
        if (button.name == "CloseButton")
        {
          
            ClosePopup();
        }
    }

    public override void OnDestroy()
    {
        // These landing steps run when the popup is destroyed, in this order: seat belt, landing
        // sounds, then speed reduction.
        LevelManager.Instance.PutYourSeatBelt();
        LevelManager.Instance.StartLandingSounds();
        LevelManager.Instance.StartReducingSpeed();
        base.OnDestroy();
    }
}
