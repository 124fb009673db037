/*
 * Base for screens. It subscribes in Awake to the static button, popup-closed, interface-loaded
 * and mid-transition events, and drops them all in OnDestroy. A tap reaches PerformClickActions
 * only if the button lies in this screen's tree. The first load completion enables the screen's
 * CanvasGroup, and only the current interface resumes a paused transition. Subclasses override the
 * virtual hooks.
 */
using UnityEngine;

/// <summary>
/// Base of every screen. Hears the button taps inside its own tree, the popups it opens and their closing,
/// and finishes its own loading transition once it is the current interface.
/// </summary>
public class GenericInterfaceController : MonoBehaviour
{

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

    public virtual void Awake()
    {
        // Removing the handlers first keeps each one subscribed once, even if Awake runs again on
        // the same object.
        OnDestroy();
        UserInputManager.onButtonClick += ButtonClicked;
        AssetsLoaderManager.onPopupWasClosed += PopupWasClosed;
        AssetsLoaderManager.onInterfaceWasLoaded += AllWasLoaded;
        AssetsLoaderManager.onMiddleTransitionReached += MiddleTransitionReached;
    }

    public virtual void Start()
    {
    }

    void MiddleTransitionReached()
    {
        // Every screen hears this event, but only the current interface resumes the transition. It
        // then unsubscribes, so it does so once.
        if (AssetsLoader.GetCurrentInterface() == gameObject)
        {
            AssetsLoaderManager.onMiddleTransitionReached -= MiddleTransitionReached;
            AssetsLoader.ContinueInterfaceTransition();
        }
    }

    public virtual void AllWasLoaded()
    {
        // Unsubscribing makes this run once per screen.
        AssetsLoaderManager.onInterfaceWasLoaded -= AllWasLoaded;
        EnableButtons();
    }

    public virtual void EnableButtons()
    {
        GetComponent<CanvasGroup>().interactable = true;
    }

    public virtual void DisableButtons()
    {
        GetComponent<CanvasGroup>().interactable = false;
    }

    public virtual void PopupIsActive(GenericPopup popupScript)
    {
        DisableButtons();
    }

    public virtual void PopupWasClosed(string name)
    {
    }

    void ButtonClicked(GameObject button, int id)
    {
        // IsChildOf is also true for the screen itself, so a screen whose own object is the button
        // handles it.
        if (button != null && button.transform.IsChildOf(transform))
        {
            PerformClickActions(button, id);
        }
    }

    public virtual void PerformClickActions(GameObject button, int id)
    {
    }

    public virtual void OnDestroy()
    {
        UserInputManager.onButtonClick -= ButtonClicked;
        AssetsLoaderManager.onPopupWasClosed -= PopupWasClosed;
        AssetsLoaderManager.onInterfaceWasLoaded -= AllWasLoaded;
        AssetsLoaderManager.onMiddleTransitionReached -= MiddleTransitionReached;
    }
}
