/*
 * Handles screen changes for a Unity UI: it swaps whole scenes, interface prefabs under
 * InterfaceCanvas and popup prefabs under PopupCanvas, all loaded from Resources. Scene and
 * interface loads are chained through events. Load starts a LoadingAnimationManager transition,
 * and the positive-transition event triggers the swap. The middle-transition event then lets
 * listeners prepare, and a Continue call finishes the animation before onInterfaceWasLoaded fires.
 * Popups keep a static history of names so a ParentPopup request can step back to the previous
 * one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Events;


public class AssetsLoaderManager : Singleton<AssetsLoaderManager> {

	public delegate void MiddleTransitionReached();
	/// <summary>
	/// Raised once the old content is gone and the new scene or interface is in place; the
	/// transition only moves on when ContinueInterfaceTransition or ContinueLevelTransition is
	/// called.
	/// </summary>
	public static event MiddleTransitionReached onMiddleTransitionReached;

	private Transform interfaceCanvas;
	private Transform popupCanvas;
	private LoadingAnimationManager loadingAnimation;

	/// <summary>
	/// Static, so the open popup and the back history are shared with the static
	/// TriggerPopupWasClosedEvent; previosPopup holds names of popups left behind, newest last,
	/// without duplicates.
	/// </summary>
	private static GameObject currentPopup;
	private static List<string> previosPopup = new List<string> ();
	private GameObject currentInterface;

	private string sceneToLoad;
	private string interfaceToLoad;
	/// <summary>
	/// Set only by the two-name Load; it makes OnLevelFinishedLoading go straight on to building
	/// the interface after the scene loads.
	/// </summary>
	private bool loadInterfaceInNewScene;

	private bool usePhoton;

	public delegate void InterfaceWasLoaded();
	public static event InterfaceWasLoaded onInterfaceWasLoaded;

	public delegate void PopupWasClosed(string name);
	public static event PopupWasClosed onPopupWasClosed;

	public delegate void PopupWasOpened(string name);
	public static event PopupWasOpened onPopupWasOpened;

	/// <summary>
	/// When true, the next finished interface load skips the Show animation and reports completion
	/// at once; the flag is reset after that one use.
	/// </summary>
	public static bool stopAnimation = false;

	public static void TriggerMiddleTransitionReachedEvent() {
		if (onMiddleTransitionReached != null) {
			onMiddleTransitionReached ();
		}
	}

	public static void TriggerInterfaceWasLoadedEvent() {
		if (onInterfaceWasLoaded != null) {
			onInterfaceWasLoaded ();
		}
	}

	private Transform InterfaceCanvas {
		get { 
			if (interfaceCanvas == null)
				interfaceCanvas = GameObject.Find ("InterfaceCanvas").transform;
			return interfaceCanvas;
		}
	}

	private Transform PopupCanvas {
		get { 
			if (popupCanvas == null)
				popupCanvas = GameObject.Find ("PopupCanvas").transform;
			return popupCanvas;
		}
	}

	private LoadingAnimationManager LoadingAnimation {
		get { 
			if (loadingAnimation == null)
				loadingAnimation = gameObject.AddComponent <LoadingAnimationManager> ();
			return loadingAnimation;
		}
	}

	/// <summary>
	/// Records the target, subscribes the matching begin step to onPositiveTransitionDone and
	/// starts the loading animation, so the swap happens only when that event fires; scene loads
	/// pass null as the outgoing interface, interface loads pass currentInterface.
	/// </summary>
	public void Load (string whatToLoad, LoadingType type, InterfaceLoadingType interfaceLoadingType = InterfaceLoadingType.UseLoadingScreen, bool usePhoton = false) {
		this.usePhoton = usePhoton;
		switch (type) {
		case LoadingType.Scene:
			LoadingAnimationManager.onPositiveTransitionDone += BeginLoadingLevelProcess;
			sceneToLoad = whatToLoad;

			LoadingAnimation.StartInterfaceTransition (null, interfaceLoadingType, "LoadingPrefab");

			break;
		case LoadingType.Interface:
			LoadingAnimationManager.onPositiveTransitionDone += BeginLoadingInterfaceProcess;
			interfaceToLoad = whatToLoad;
			LoadingAnimation.StartInterfaceTransition (currentInterface, interfaceLoadingType, "LoadingPrefab");
			break;
		}
	}

	public void Load (string sceneName, string interfaceName, InterfaceLoadingType interfaceLoadingType = InterfaceLoadingType.UseLoadingScreen, bool usePhoton = false) {
		this.usePhoton = usePhoton;
		sceneToLoad = sceneName;
		interfaceToLoad = interfaceName;
		loadInterfaceInNewScene = true;
		LoadingAnimationManager.onPositiveTransitionDone += BeginLoadingLevelProcess;
		LoadingAnimation.StartInterfaceTransition (null, interfaceLoadingType, "LoadingPrefab");
	}

	/// <summary>
	/// With a parent controller the popup is created and bound to it; with no parent but a popup
	/// open, the open one is closed first and the new one is built in the close callback; otherwise
	/// the popup is simply created.
	/// </summary>
	public void Load (string popupName, GenericInterfaceController parent = null) {
		if (parent)
		{
			// New popups start hidden: animator off, parked 5000 units up and not interactable;
			// passing false keeps the prefab's local layout when reparenting.
			currentPopup = Instantiate (Resources.Load ("Popups/" + popupName)) as GameObject;
			currentPopup.name = popupName.ToString();
			currentPopup.transform.SetParent (PopupCanvas, false);
			currentPopup.GetComponent<Animator> ().enabled = false; 
			currentPopup.transform.localPosition = new Vector3 (0, 5000, 0);
			currentPopup.transform.localRotation = Quaternion.identity;
			currentPopup.GetComponent<CanvasGroup>().interactable = false;
			currentPopup.GetComponent<GenericPopup> ().SetParent (parent);
			parent.PopupIsActive (currentPopup.GetComponent<GenericPopup> ());
		}
		else if (currentPopup != null) {
			// Requesting ParentPopup means go back: the newest name is popped from history and
			// opened instead; with an empty history popupName stays as given.
			if (popupName == PopupNames.ParentPopup.ToString ())
			{
				if (previosPopup.Count > 0) {
					popupName = previosPopup [previosPopup.Count - 1];
					previosPopup.Remove (popupName);
				}
			}
			else
			{
				// Otherwise the popup being left is pushed unless already present, e.g. history
				// [A] leaving A stays [A], leaving B gives [A, B].
				bool exist = false;
				for (int i = 0; i < previosPopup.Count; i++) {
					if (previosPopup [i] == currentPopup.name) {
						exist = true;
						break;
					}
				}
				
				if (exist == false) {
					previosPopup.Add (currentPopup.name);
				}
			}
			
			// Copied to a local so the callback still refers to the popup being closed after
			// currentPopup is replaced.
			GameObject prevPopup = currentPopup;
			prevPopup.GetComponent<GenericPopup> ().ClosePopup (false, delegate {	
				LoadPopup (popupName, prevPopup);
			});
		}
		else
		{
			currentPopup = Instantiate (Resources.Load ("Popups/" + popupName)) as GameObject;
			currentPopup.transform.SetParent (PopupCanvas, false);
			currentPopup.GetComponent<Animator> ().enabled = false; 
			currentPopup.transform.localPosition = new Vector3 (0, 5000, 0);
			currentPopup.transform.localRotation = Quaternion.identity;
			currentPopup.name = popupName.ToString();
			currentPopup.GetComponent<CanvasGroup>().interactable = false;
		}

		// In the close-and-replace branch currentPopup changes only inside the ClosePopup
		// callback, so the name sent here is the new one only if that callback has already run.
		TriggerPopupWasOpenedEvent (currentPopup.name);

	}

	/// <summary>
	/// Forgets the open popup and the whole history before notifying listeners.
	/// </summary>
	public static void TriggerPopupWasClosedEvent (string name) {
		currentPopup = null;
		previosPopup = new List<string> ();
		if (onPopupWasClosed != null) {
			onPopupWasClosed (name);
		}
	}

	public static void TriggerPopupWasOpenedEvent (string name) {
		if (onPopupWasOpened != null) {
			onPopupWasOpened (name);
		}
	}

	public GameObject CurrentPopUp () {
		return currentPopup;
	}

	public GameObject GetCurrentInterface ()
	{
		return currentInterface;
	}

	public void SetCurrentInterface (GameObject newInterface)
	{
		currentInterface = newInterface;
	}

	private void RemoveParentPopup (string name)
	{
		previosPopup.Remove (name);
	}

	/// <summary>
	/// Hands the new popup the parent of the one it replaces; any exception, such as Instantiate
	/// receiving null when the resource is missing, falls back to closing the previous popup with
	/// true.
	/// </summary>
	private void LoadPopup (string popupName, GameObject prevPopup) {
		try {
			currentPopup = Instantiate (Resources.Load ("Popups/" + popupName)) as GameObject;
			currentPopup.name = popupName.ToString();
			currentPopup.transform.SetParent (PopupCanvas, false);
			currentPopup.GetComponent<Animator> ().enabled = false; 
			currentPopup.transform.localPosition = new Vector3 (0, 5000, 0);
			currentPopup.transform.localRotation = Quaternion.identity;
			currentPopup.GetComponent<GenericPopup> ().SetParent (prevPopup.GetComponent<GenericPopup> ().parent);
			currentPopup.GetComponent<CanvasGroup>().interactable = false;

		}catch {
			Debug.Log (popupName + " is not a parent popup -> Close Popup and eneble interface");
			prevPopup.GetComponent<GenericPopup> ().ClosePopup (true, null);
		}
	}

	/// <summary>
	/// Unsubscribes itself, destroys the old interface and popup, clears history, then builds the
	/// new interface 10000 units up, first among InterfaceCanvas children and not interactable,
	/// before raising the middle event.
	/// </summary>
	private void BeginLoadingInterfaceProcess () {
		LoadingAnimationManager.onPositiveTransitionDone -= BeginLoadingInterfaceProcess;
		Destroy (currentInterface);
		Destroy (currentPopup);
		previosPopup = new List<string> ();
		currentPopup = null;

		currentInterface = Instantiate (Resources.Load ("Interfaces/" + interfaceToLoad), new Vector3 (0, 10000, 0), Quaternion.identity) as GameObject;
		currentInterface.transform.SetParent (InterfaceCanvas, false);
		currentInterface.name = interfaceToLoad;
		currentInterface.transform.SetSiblingIndex (0);
		currentInterface.GetComponent<CanvasGroup>().interactable = false;

		TriggerMiddleTransitionReachedEvent (); 
	}

	public void ContinueInterfaceTransition ()
	{
		LoadingAnimationManager.onNegativeTransitionDone += LoadingInterfaceComplete;
		LoadingAnimation.ContinueInterfaceTransition ();
	}

	/// <summary>
	/// Unloads unreferenced assets, then plays the Show trigger and waits, or completes at once
	/// when there is no Animator or stopAnimation is set.
	/// </summary>
	private void LoadingInterfaceComplete()
	{
		LoadingAnimationManager.onNegativeTransitionDone -= LoadingInterfaceComplete;
		Resources.UnloadUnusedAssets ();
		Animator animator = currentInterface.GetComponent <Animator> ();
		if (animator != null)
		{
			if (stopAnimation) {
				stopAnimation = false;
				TriggerLoadingComplete ();
			} else {
				animator.SetTrigger ("Show");
				AnimatorManager.onDoneAnimation += InterfaceAnimationComplete;
			}
		}
		else 
		{
			TriggerLoadingComplete ();
		}
	}

	/// <summary>
	/// Other finished states are ignored, keeping the handler subscribed until
	/// ShowInterfaceAnimation ends.
	/// </summary>
	private void InterfaceAnimationComplete(AnimatorStateInfo stateinfo)
	{
		if (stateinfo.IsName("ShowInterfaceAnimation"))
		{
			AnimatorManager.onDoneAnimation -= InterfaceAnimationComplete;
			TriggerLoadingComplete();
		}
	}

	private void TriggerLoadingComplete()
	{
		TriggerInterfaceWasLoadedEvent();
	}

	/// <summary>
	/// sceneLoaded is hooked before LoadScene so the callback is not missed; the handler
	/// unsubscribes itself last.
	/// </summary>
	private void BeginLoadingLevelProcess ()
	{
		Destroy(currentPopup);
		Destroy(currentInterface);
		previosPopup = new List<string> ();
		currentPopup = null;

		SceneManager.sceneLoaded += OnLevelFinishedLoading;
		if (usePhoton) {
			SceneManager.LoadScene (sceneToLoad);
		}
		else 
		{
			SceneManager.LoadScene (sceneToLoad);
		}

		LoadingAnimationManager.onPositiveTransitionDone -= BeginLoadingLevelProcess;
	}

	/// <summary>
	/// Unsubscribes at once so later scene loads do not reach this handler.
	/// </summary>
	private void OnLevelFinishedLoading (Scene scene, LoadSceneMode mode) {
		SceneManager.sceneLoaded -= OnLevelFinishedLoading;

		if (loadInterfaceInNewScene)
			ContinueLevelTransition ();
		else
			TriggerMiddleTransitionReachedEvent ();
	}

	/// <summary>
	/// While the flag is set it clears it and builds the interface; otherwise it resumes the
	/// animation without subscribing LoadingInterfaceComplete, so that path does not raise
	/// onInterfaceWasLoaded.
	/// </summary>
	public void ContinueLevelTransition () {
		if (loadInterfaceInNewScene) 
		{
			loadInterfaceInNewScene = false;
			BeginLoadingInterfaceProcess ();
		} 
		else
		{
			LoadingAnimation.ContinueInterfaceTransition ();
		}
	}
}
