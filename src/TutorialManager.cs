/*
 * Shows tutorial pointers over interface elements. Entries in a table, found by tutorial id,
 * record which element to point at, the hand direction and whether the tutorial may be shown.
 * LoadInterfaceTutorial builds an overlay under the popup canvas with the tutorial's text, the
 * highlighted element and a hand, and sets the game's time scale. The overlay stays until
 * TriggerInterfaceTutorialDone is raised, which restores normal time and destroys it; a new
 * tutorial replaces the one still shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {

    class InterfaceTutorial {
        public TutorialTypes id;
        public string gameObjectName;
        public bool canBeActivated;
        public HandDirection mirror;
        public bool oneTime;
        public bool hasSeen;

        public InterfaceTutorial(TutorialTypes _id, string _gameObjectName, HandDirection _mirror, bool _oneTime = true, bool _activated = true) {
            id = _id;
            gameObjectName = _gameObjectName;
            canBeActivated = _activated;
            mirror = _mirror;
            oneTime = _oneTime;
            hasSeen = false;
        }

        public void ChangeObject(string _gameObjectName) {
            gameObjectName = _gameObjectName;
        }
    }

    GameStatusTracker gameStatus;

    /// <summary>
    /// Starts empty, so every lookup by id finds nothing until entries are added.
    /// </summary>
    InterfaceTutorial[] interfaceTutorial = new InterfaceTutorial[0];


    private GameStatusTracker GameStatus
    {
        get
        {
            if (gameStatus == null)
                gameStatus = Singleton<GameManager>.Instance.GameStatus;
            return gameStatus;
        }
    }

    /// <summary>
    /// Updates every entry with that id, not just the first.
    /// </summary>
    public void ChangeGameobject(TutorialTypes tutorial, string name) {
        for (int i = 0; i < interfaceTutorial.Length; i++) {
            if (interfaceTutorial[i].id == tutorial) {
                interfaceTutorial[i].ChangeObject(name);
            }
        }
    }

    public void ShowInterfaceTutorial(TutorialTypes tutType, bool showBg = true, float timeScale = 1f) {
        if (!TutorialCanBeActivated(tutType)) {
            return;
        }

        for (int i = 0; i < interfaceTutorial.Length; i++) {
            if (interfaceTutorial[i].id == tutType) {
            }
        }
    }

    public void LoadInterfaceTutorial(TutorialTypes id, string name, HandDirection mirror, 
            bool showBg, float timeScale) {

        GameObject targetObject = GameObject.Find(name);

        if (targetObject) {
            // Set once the target is found and restored to 1 only when the done event runs.
            Time.timeScale = timeScale;
            Destroy(interfaceAnimation);
            interfaceAnimation = Instantiate(Resources.Load("Loading/TutorialBg")) as GameObject;
            interfaceAnimation.name = id.ToString();
            interfaceAnimation.transform.SetParent(GameObject.Find("PopupCanvas").transform, false);

            GameObject fingerText = Instantiate(Resources.Load("Popups/Tutorials/" + id.ToString())) as GameObject;
            fingerText.name = id.ToString();
            fingerText.transform.SetParent(interfaceAnimation.transform, false);
            fingerText.GetComponent<Animator>().enabled = false;


            GameObject shownElement;
            // With a background the target is copied into the overlay at the same world position
            // so it shows above the background image; without one the hand points at the original
            // and the background image is turned off below.
            if (showBg) {
                shownElement = Instantiate(targetObject);
                shownElement.name = name;
                shownElement.transform.SetParent(interfaceAnimation.transform, false);
                shownElement.transform.position = targetObject.transform.position;
            } else {
                shownElement = targetObject;
            }


            GameObject handAnim = Instantiate(Resources.Load("Loading/TutorialHand")) as GameObject;
            handAnim.transform.SetParent(interfaceAnimation.transform, false);
            handAnim.transform.position = shownElement.transform.position;

            // Up flips the hand vertically and Left horizontally, Right resets the scale, and any
            // other direction keeps the prefab's own scale.
            if (mirror == HandDirection.Up) {
                handAnim.transform.localScale = new Vector3(1, -1, 1);
            }
            if (mirror == HandDirection.Left) {
                handAnim.transform.localScale = new Vector3(-1, 1, 1);
            }
            if (mirror == HandDirection.Right) {
                handAnim.transform.localScale = new Vector3(1, 1, 1);
            }

            // The static event ties the overlay's end to TriggerInterfaceTutorialDone, which any
            // code can call.
            onInterfaceTutorialDone -= DestroyInterfaceAnimation;
            onInterfaceTutorialDone += DestroyInterfaceAnimation;

            if (!showBg) {
                interfaceAnimation.GetComponent<Image>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Destroying the overlay also removes the text, copied element and hand parented under it; the
    /// handler unsubscribes itself so it runs once.
    /// </summary>
    void DestroyInterfaceAnimation() {
        Time.timeScale = 1f;
        Destroy(interfaceAnimation);
        onInterfaceTutorialDone -= DestroyInterfaceAnimation;
    }

    void OnDestroy() {
        onInterfaceTutorialDone -= DestroyInterfaceAnimation;
    }

    public static event AnimationHandDone onInterfaceTutorialDone;
    public static void TriggerInterfaceTutorialDone() {
        if (onInterfaceTutorialDone != null)
            onInterfaceTutorialDone();
    }
    public delegate void AnimationHandDone();


    GameObject handAnimation;

    GameObject interfaceAnimation;

    public void ActivateTutorial(TutorialTypes id) {
        for (int i = 0; i < interfaceTutorial.Length; i++) {
            if (interfaceTutorial[i].id == id) {
                interfaceTutorial[i].canBeActivated = true;
            }
        }
    }

    bool tutorialIsActive;

    /// <summary>
    /// Reports the first matching entry's flag and false for an unknown id, while
    /// TutorialCanBeActivated accepts any matching entry that is enabled.
    /// </summary>
    public bool TutorialIsActive(TutorialTypes id) {
        for (int i = 0; i < interfaceTutorial.Length; i++) {
            if (interfaceTutorial[i].id == id) {
                return interfaceTutorial[i].canBeActivated;
            }
        }

        return false;
    }

    bool TutorialCanBeActivated(TutorialTypes id) {
        for (int i = 0; i < interfaceTutorial.Length; i++) {
            if (interfaceTutorial[i].id == id && interfaceTutorial[i].canBeActivated == true) {
                return true;
            }
        }
        return false;
    }
}
