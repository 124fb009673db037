/*
 * Extends the UI Button so each pointer down, up and click on an interactable button is forwarded
 * to UserInputManager, and the button is tinted light blue while held. The tint is made by editing
 * a private copy of the ColorBlock and assigning it back to colors after each change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MyButton : Button
{
    ColorBlock buttonColors;

    public MyButton() { }
    protected override void Start()
    {
        base.Start();
        // ColorBlock is a struct, so this is a copy, and edits to it take effect only when it is
        // assigned back to colors.
        buttonColors = colors;
        buttonColors.normalColor = new Color(1, 1, 1, 1);
        buttonColors.highlightedColor = new Color(1, 1, 1, 1);
        // 118/255 and 221/255 with full blue give the light blue used for the pressed and held
        // states.
        buttonColors.pressedColor = new Color(118/255f, 221/255f, 1, 1);
        colors = buttonColors;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        buttonColors.highlightedColor = new Color(1, 1, 1, 1);

        if (this.interactable != false)
        {
            // The event's pointer id is passed only while a finger is on screen; otherwise, as
            // with mouse input, -1 is sent.
            if (Input.touchCount > 0)
            {
                UserInputManager.TriggerButtonClickEvent(gameObject, eventData.pointerId);
            }
            else
            {
                UserInputManager.TriggerButtonClickEvent(gameObject, -1);
            }
        }
        colors = buttonColors;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (this.interactable != false)
        {
            // While the button is held, the highlighted color takes the pressed shade; OnPointerUp
            // and OnPointerClick set it back to white.
            buttonColors.highlightedColor = new Color(118 / 255f, 221 / 255f, 1, 1);

            if (Input.touchCount > 0)
            {
                UserInputManager.TriggerButtonDownEvent(gameObject, eventData.pointerId);
            }
            else
            {
                UserInputManager.TriggerButtonDownEvent(gameObject, -1);
            }

            colors = buttonColors;
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);

        buttonColors.highlightedColor = new Color(1, 1, 1, 1);

        if (this.interactable != false)
        {
            if (Input.touchCount > 0)
            {
                UserInputManager.TriggerButtonUpEvent(gameObject, eventData.pointerId);
            }
            else
            {
                UserInputManager.TriggerButtonUpEvent(gameObject, -1);
            }
        }

        colors = buttonColors;
    }

}
