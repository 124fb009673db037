using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MyButton : Button
{
    ColorBlock colorVar;

    public MyButton() { }
    protected override void Start()
    {
        base.Start();
        colorVar = colors;
        colorVar.normalColor = new Color(1, 1, 1, 1);
        colorVar.highlightedColor = new Color(1, 1, 1, 1);
        colorVar.pressedColor = new Color(118/255f, 221/255f, 1, 1);
        colors = colorVar;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        colorVar.highlightedColor = new Color(1, 1, 1, 1);

        if (this.interactable != false)
        {
            if (Input.touchCount > 0)
            {
                UserInputManager.TriggerButtonClickEvent(gameObject, eventData.pointerId);
            }
            else
            {
                UserInputManager.TriggerButtonClickEvent(gameObject, -1);
            }
        }
        colors = colorVar;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (this.interactable != false)
        {
            colorVar.highlightedColor = new Color(118 / 255f, 221 / 255f, 1, 1);

            if (Input.touchCount > 0)
            {
                UserInputManager.TriggerButtonDownEvent(gameObject, eventData.pointerId);
            }
            else
            {
                UserInputManager.TriggerButtonDownEvent(gameObject, -1);
            }

            colors = colorVar;
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);

        colorVar.highlightedColor = new Color(1, 1, 1, 1);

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

        colors = colorVar;
    }

}
