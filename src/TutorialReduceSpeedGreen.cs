using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the reduce-to-green tutorial step. The hand appears on enable at the acceleration start
/// point with the "ReduceToGreen" animation. Closing starts the brake tutorial, then closes the
/// popup and destroys the hand.
/// </summary>
public class TutorialReduceSpeedGreen : GenericPopup
{
    [SerializeField] private Text mainText;
    [SerializeField] private Transform hand;

    public override void Start()
    {
        base.Start();
        hand.gameObject.SetActive(false);
        mainText.text = TextLoaderManager.GetText(TextIds.TutorialReduceSpeedGreen.ToString(),true);
    }

    public override void EnablePopup()
    {
        base.EnablePopup();
        hand.gameObject.SetActive(true);
        hand.transform.position = AccelerationScript.Instance.GetStartpoz();
        hand.GetComponent<Animator>().SetTrigger("ReduceToGreen");
    }

    public override void PerformClickActionsPopup(GameObject button, int id = 0)
    {
        base.PerformClickActionsPopup(button,id);


        if (button.name == "CloseButton")
        {
            // BrakeTutorial runs before ClosePopup, so it starts while this popup is still open.
            LevelManager.Instance.BrakeTutorial();
            ClosePopup();
            Destroy(hand.gameObject);
        }
    }

    public override void OnDestroy()
    {

        base.OnDestroy();
    }
}
