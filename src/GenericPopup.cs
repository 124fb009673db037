/*
 * Popup base. Start subscribes to taps and the back button, centres the popup, plays the opening
 * sound and enables its CanvasGroup. Closing disables it, optionally re-enables the parent
 * interface and raises the popup-closed event. Then, once only, it moves the popup off screen,
 * waits a frame, calls DestroyPopup, destroys the popup and runs the given action. The closing
 * flag keeps later ClosePopup calls from starting a second teardown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base of every popup. The popup is moved into place and shown, hears the button taps inside its own tree and
/// the back button, and on closing re-enables the interface that opened it, is hidden at once and is destroyed, with the
/// action given, the frame after.
/// </summary>
public class GenericPopup : MonoBehaviour
{
    [System.NonSerialized]
    public GenericInterfaceController parent;

    bool closing;

    public GameStatusTracker GameStatus
    {
        get { return GameManager.Instance.GameStatus; }
    }

    public AssetsLoaderManager AssetsLoader
    {
        get { return GameManager.Instance.AssetsLoader; }
    }

    public SoundLoaderManager SoundLoader
    {
        get { return GameManager.Instance.SoundLoader; }
    }

    public SettingsManager SettingsManager
    {
        get { return GameManager.Instance.SettingsManager; }
    }

    public void SetParent(GenericInterfaceController parent)
    {
        this.parent = parent;
    }

    public virtual void Start()
    {
        UserInputManager.onButtonClick += ButtonClicked;
        UserInputManager.onBackButtonPressed += BackButtonPressed;
        // Centred on its parent, whatever position the prefab had.
        transform.localPosition = Vector3.zero;
        OpenPopupSound();
        EnablePopup();
    }

    public virtual void OpenPopupSound()
    {
        SoundLoader.AddFxSound(SoundNames.PopupOpen);
    }

    public virtual void TapButtonSound()
    {
        SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
    }

    public virtual void EnablePopup()
    {
        GetComponent<CanvasGroup>().interactable = true;
    }

    public virtual void DisablePopup()
    {
        GetComponent<CanvasGroup>().interactable = false;
    }

    void ButtonClicked(GameObject button, int id)
    {
        if (button != null && button.transform.IsChildOf(transform))
        {
            PerformClickActionsPopup(button, id);
        }
    }

    public virtual void PerformClickActionsPopup(GameObject button, int id)
    {
        TapButtonSound();
    }

    void BackButtonPressed()
    {
        // The back button is ignored while the popup is closing, when another popup is on top, or
        // while this one is disabled.
        if (!closing && AssetsLoader.CurrentPopUp() == gameObject && GetComponent<CanvasGroup>().interactable)
        {
            BackButtonPresssed();
        }
    }

    public virtual void BackButtonPresssed()
    {
        ClosePopup();
    }

    public virtual void ClosePopup(bool _enableInterface = true, UnityAction actionWhenPopupCLoses = null)
    {
        DisablePopup();
        // With false, the parent stays disabled and no popup-closed event is raised.
        if (_enableInterface)
        {
            if (parent != null)
            {
                parent.EnableButtons();
            }
            AssetsLoaderManager.TriggerPopupWasClosedEvent(gameObject.name);
        }
        // A second call still disables the popup and, when asked, raises the event again, but it
        // starts no second teardown.
        if (!closing)
        {
            closing = true;
            SoundLoader.AddFxSound(SoundNames.PopupClose);
            // Moved 5000 units up at once, so the popup vanishes from view a frame before it is
            // destroyed.
            transform.localPosition = new Vector3(0, 5000, 0);
            StartCoroutine(PopupClosed(actionWhenPopupCLoses));
        }
    }

    IEnumerator PopupClosed(UnityAction actionWhenPopupCLoses)
    {
        // Waits one frame. Because Destroy takes effect at the end of the frame, the action runs
        // while the object still exists.
        yield return null;
        DestroyPopup();
        Destroy(gameObject);
        if (actionWhenPopupCLoses != null)
        {
            actionWhenPopupCLoses();
        }
    }

    public virtual void DestroyPopup()
    {
    }

    public virtual void OnDestroy()
    {
        UserInputManager.onButtonClick -= ButtonClicked;
        UserInputManager.onBackButtonPressed -= BackButtonPressed;
    }
}
