/*
 * Runs a two-phase screen transition. StartInterfaceTransition hides the old interface, either
 * with its Animator's "Hide" trigger or by fading in a loading prefab, and raises
 * onPositiveTransitionDone when that is done. ContinueInterfaceTransition then raises
 * onNegativeTransitionDone, fading the prefab out first if one was used, and destroys the prefab.
 * The useAnimation flag and popupCanvasGroup set in the first phase choose the path of the second,
 * so the calls must come in that order.
 */
using UnityEngine;

public class LoadingAnimationManager : MonoBehaviour {

	public static event PositiveTransitionDone onPositiveTransitionDone;

	public static void TriggerPositiveTransitionDoneEvent() {
		// Raising only when a handler is attached avoids a NullReferenceException on an event with
		// no subscribers.
		if (onPositiveTransitionDone != null){
			onPositiveTransitionDone();
		}
	}
	
	public static event NegativeTransitionDone onNegativeTransitionDone;
	
	public static void TriggerNegativeTransitionDoneEvent() {
		if (onNegativeTransitionDone != null){
			onNegativeTransitionDone();
		}
	}

	public void StartInterfaceTransition(GameObject interfaceToDestroy, InterfaceLoadingType interfaceLoadingType, string loadingPrefabName = "LoadingPrefab"){

		if (interfaceLoadingType == InterfaceLoadingType.UseInterfaceAnimation) {

			useAnimation = true;

			// With no interface to hide there is nothing to wait for, so the positive event fires
			// at once while useAnimation stays true, and the second phase then skips any fade.
			if (interfaceToDestroy != null) {	
				interfaceAnimator = interfaceToDestroy.GetComponent<Animator>();
				interfaceAnimator.SetTrigger("Hide");

				// ContinueAnimation stays subscribed until the hide state reports done, and then
				// it unsubscribes itself.
				AnimatorManager.onDoneAnimation += ContinueAnimation;
				
			} else {
				MakePositiveTransition();
			}
		} else {
			
			graphicForLoad = loadingPrefabName;
			LoadPrefab(graphicForLoad);
			}


	}

	private GameObject loadingPrefab;
	private Animator interfaceAnimator;
	private float textureDimensionX;
	private float textureDimensionY;

	private bool useAnimation;

	// To use if Animations are not used
	private string graphicForLoad;
    private CanvasGroup popupCanvasGroup;
	float timeForTween = 0.2f;
	Vector3 topPosition = new Vector3(0f, 0f, 0f);

	private void LoadPrefab(string graphicForLoad){
        loadingPrefab = Instantiate(Resources.Load("Loading/" + graphicForLoad)) as GameObject;

		loadingPrefab.transform.SetParent(GameObject.Find ("PopupCanvas").transform, false);
        // Moving the prefab to the last sibling index draws it over everything else on
        // PopupCanvas.
        loadingPrefab.transform.SetSiblingIndex(loadingPrefab.transform.parent.childCount - 1);

        // Set appropriate Y position and make sure there are no leftover local position from previous calculations
        loadingPrefab.transform.localPosition = topPosition;
        

        popupCanvasGroup = loadingPrefab.GetComponent<CanvasGroup>();
        // Set the initial value of the animated popup prefab
        popupCanvasGroup.alpha = 0f;
       
        TweenManager tween = new TweenManager();
        tween.ValueTo(gameObject, 0f, 1f, timeForTween, "UpdateAlpha");
        
		
	}

	
	private void UpdateAlpha(float alpha) {
        
        // Update the value of the alpha param
        popupCanvasGroup.alpha = alpha;

		// The positive event waits for the fade-in's final value of 1, so it fires only once the
		// prefab is fully visible.
		if (alpha == 1f)
		{
			MakePositiveTransition();
		}
    }

	private void ContinueAnimation(AnimatorStateInfo stateinfo){
		if (stateinfo.IsName("HideInterfaceAnimation"))
		{
			MakePositiveTransition();
			AnimatorManager.onDoneAnimation -= ContinueAnimation;
		}
	}
	
	private void GetFinalPositionTween() {
		
		TweenManager tween = new TweenManager();
		tween.ValueTo(gameObject, 1f, 0f, timeForTween, "UpdateNegativeAlpha");
	}

	
	private void UpdateNegativeAlpha(float alpha) {

		if (popupCanvasGroup != null){
        	// Update the value of the alpha param
        	popupCanvasGroup.alpha = alpha;
		}

		if (alpha == 0f)
		{
			MakeNegativeTransition();
		}
    }
	public void ContinueInterfaceTransition(){

		if (useAnimation)
		{
			MakeNegativeTransition();
		} else{
			
			GetFinalPositionTween();
		}
	}

	private void MakePositiveTransition(){
		TriggerPositiveTransitionDoneEvent();
	}

	private void MakeNegativeTransition(){
		// Clearing the flag sends the next transition down the fade path unless it sets the flag
		// again.
		useAnimation = false;
		TriggerNegativeTransitionDoneEvent();
		Destroy(loadingPrefab);
	}
}
