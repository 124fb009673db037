/*
 * Runs the tutorial step that asks the player to retract the landing gear. The hand stays hidden
 * until EnablePopup, which plays the "Button" animation on the hand's first child and moves the
 * hand onto the scene object named LandingGear. Closing destroys the hand.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialCloseLandingGear : GenericPopup
{
    [SerializeField] private Text mainText;
    [SerializeField] private Transform hand;

    public override void Start()
    {
        base.Start();
        hand.gameObject.SetActive(false);
        mainText.text = TextLoaderManager.GetText(TextIds.CloseLandingGear.ToString(),true);
    }

    public override void EnablePopup()
    {
        base.EnablePopup();
        hand.gameObject.SetActive(true);
        hand.GetChild(0).GetComponent<Animator>().SetTrigger("Button");
        // GameObject.Find returns null when no active object is named LandingGear, and the
        // transform access then throws.
        hand.transform.position = GameObject.Find("LandingGear").transform.position;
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
        
        base.OnDestroy();
    }
}
