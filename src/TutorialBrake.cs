/*
 * A tutorial popup that sets its text at Start. When enabled, it moves a hand pointer onto the
 * object named "Brake" and triggers "Button" on the hand's first child's Animator. Its CloseButton
 * closes the popup and destroys the hand.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialBrake : GenericPopup
{
    [SerializeField] private Text mainText;
    [SerializeField] private Transform hand;

    public override void Start()
    {
        base.Start();
        hand.gameObject.SetActive(false);
        mainText.text = TextLoaderManager.GetText(TextIds.TutorialBreak.ToString(), true);
    }

    public override void EnablePopup()
    {
        base.EnablePopup();
        hand.gameObject.SetActive(true);
        // GameObject.Find gives null when no active object is named "Brake", and this line then
        // throws.
        hand.transform.position = GameObject.Find("Brake").transform.position;
        hand.GetChild(0).GetComponent<Animator>().SetTrigger("Button");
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
