/*
 * Shows or hides everything under this GameObject as a camera target is found or lost. Start
 * registers this object with the sibling Vuforia TrackableBehaviour, and OnDestroy unregisters it.
 * Each status change is sorted one of two ways: a visible status calls OnTrackingFound, and
 * anything else calls OnTrackingLost. Those two methods flip the enabled flag of every child
 * Renderer, Collider and Canvas.
 */
using UnityEngine;

/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
///
/// Changes made to this file could be overwritten when upgrading the Vuforia version.
/// When implementing custom event handler behavior, consider inheriting from this class instead.
/// </summary>
public class DefaultTrackableEventHandler : MonoBehaviour,
Vuforia.ITrackableEventHandler
{
    #region PROTECTED_MEMBER_VARIABLES

    /// <summary>
    /// Set only in Start, and null when no TrackableBehaviour sits on this GameObject; in that case
    /// no status callbacks ever arrive.
    /// </summary>
    protected Vuforia.TrackableBehaviour mTrackableBehaviour;

    #endregion // PROTECTED_MEMBER_VARIABLES

    #region UNITY_MONOBEHAVIOUR_METHODS

    protected virtual void Start()
    {
        mTrackableBehaviour = GetComponent<Vuforia.TrackableBehaviour>();
        // Unity's bool conversion is false for a missing component, so a GameObject without one
        // simply does nothing.
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    protected virtual void OnDestroy()
    {
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.UnregisterTrackableEventHandler(this);
        }
    }

    #endregion // UNITY_MONOBEHAVIOUR_METHODS


    #region PUBLIC_METHODS

    /// <summary>
    /// Implementation of the ITrackableEventHandler function called when the
    /// tracking state changes.
    /// </summary>
    public void OnTrackableStateChanged(
        Vuforia.TrackableBehaviour.Status previousStatus,
        Vuforia.TrackableBehaviour.Status newStatus)
    {
        // Any of these three statuses shows content; for example, a change from NO_POSE to
        // EXTENDED_TRACKED calls OnTrackingFound.
        if (newStatus == Vuforia.TrackableBehaviour.Status.DETECTED ||
            newStatus == Vuforia.TrackableBehaviour.Status.TRACKED ||
            newStatus == Vuforia.TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
            OnTrackingFound();
        }
        else if (previousStatus == Vuforia.TrackableBehaviour.Status.TRACKED &&
                 newStatus == Vuforia.TrackableBehaviour.Status.NO_POSE)
        {
            // Only a direct TRACKED to NO_POSE change is logged as lost; other hidden statuses
            // fall to the final branch, which hides content the same way.
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
            OnTrackingLost();
        }
        else
        {
            // Vuforia is starting, but tracking has not been lost or found yet
            // Call OnTrackingLost() to hide the augmentations
            OnTrackingLost();
        }
    }

    #endregion // PUBLIC_METHODS



    #region PROTECTED_METHODS
    protected virtual void OnTrackingFound()
    {
        // Passing true also collects components on inactive children, so their flags are already
        // set when those children become active.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
        Canvas[] canvasComponents = GetComponentsInChildren<Canvas>(true);

        // Enable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }

        // Enable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }

        // Enable canvas':
        foreach (Canvas component in canvasComponents)
        {
            component.enabled = true;
        }
    }


    /// <summary>
    /// Disables the same three component kinds rather than destroying them, so OnTrackingFound can
    /// restore them later.
    /// </summary>
    protected virtual void OnTrackingLost()
    {
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
        Canvas[] canvasComponents = GetComponentsInChildren<Canvas>(true);

        // Disable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = false;
        }

        // Disable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = false;
        }

        // Disable canvas':
        foreach (Canvas component in canvasComponents)
        {
            component.enabled = false;
        }
    }

    #endregion // PROTECTED_METHODS
}
