/*
 * Relays input as static events: any code can raise button down, up and click events through
 * static Trigger methods, passing a button object and an id. Update raises the back-button event
 * on the frame Escape is pressed. Each trigger checks for subscribers first, so raising an event
 * with none attached does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UserInputManager : MonoBehaviour
{
    #region delegates

    public delegate void ButtonDown(GameObject button, int ID);
    public static event ButtonDown onButtonDown;

    public static void TriggerButtonDownEvent(GameObject button, int id)
    {
        if (onButtonDown != null)
        {
            onButtonDown.Invoke(button, id);
        }
    }

    public delegate void ButtonUp(GameObject button, int ID);
    public static event ButtonUp onButtonUp;

    public static void TriggerButtonUpEvent(GameObject button, int id)
    {
        if (onButtonUp != null)
        {
            onButtonUp.Invoke(button, id);
        }
    }

    public delegate void ButtonClick(GameObject button, int id);
    public static event ButtonClick onButtonClick;

    public static void TriggerButtonClickEvent(GameObject button, int id)
    {
        if (onButtonClick != null)
        {
            onButtonClick.Invoke(button, id);
        }
    }

    public delegate void BackButtonPressed();
    public static event BackButtonPressed onBackButtonPressed;

    /// <summary>
    /// Unlike the other triggers, this is an instance method, so it is reached through a component,
    /// as Update does on Escape.
    /// </summary>
    public void TriggerBackButtonPressedEvent()
    {
        if (onBackButtonPressed != null)
        {
            onBackButtonPressed();
        }
    }
    #endregion

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TriggerBackButtonPressedEvent();
        }
    }
}
