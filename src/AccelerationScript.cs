/*
 * Turns a draggable UI handle into a throttle value. The handle's height is kept inside a band of
 * maxDistance above and below startPoz.y, and GetInput maps the bottom of that band to 0 and the
 * top to 1. Initialize must run first, because it fixes the bottom of the band in minPoz. SetInput
 * works the other way and places the handle for a given fraction.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AccelerationScript : Singleton<AccelerationScript>, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    private Camera inputCamera;
    private Camera Cam
    {
        get
        {
            if (inputCamera == null)
            {
                // The camera is looked up once by object name and then cached, so the scene needs
                // an object called CanvasCamera before the first drag.
                inputCamera = GameObject.Find("CanvasCamera").GetComponent<Camera>();
            }
            return inputCamera;
        }
    }

    private float minPoz;
    private bool initialized;
    /// <summary>
    /// False until EnableInput is called, so drags are ignored by default.
    /// </summary>
    private bool canDrag;
    private float maxDistance = 2.8f;
    Vector3 startPoz = new Vector3(0, 97.1f, 20);
    
    public void Initialize(float accPercent)
    {
        if (!initialized)
        {
            initialized = true;
            startPoz.x = transform.position.x;
            minPoz = startPoz.y - maxDistance;
        }

        SetInput(accPercent);
    }

    public void OnDrag(PointerEventData data)
    {
        if (canDrag)
        {
            Vector3 pointerDragged = Cam.ScreenToWorldPoint(data.position);
            transform.position = new Vector3(transform.position.x, Mathf.Clamp(pointerDragged.y, startPoz.y - maxDistance, startPoz.y + maxDistance), transform.position.z);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {

    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public float GetInput()
    {
        // Example: at y 97.1 this gives (97.1 − 94.3) / 5.6 = 0.5.
        return (-(minPoz -transform.position.y) / (2 * maxDistance));
    }

    public void SetInput(float accPercent)
    {
        // Inverse of GetInput: 0.5 gives 94.3 + 5.6 × 0.5 = 97.1. Fractions outside 0..1 are
        // clamped to the band.
        float y = minPoz + 2 * maxDistance * accPercent;
        transform.position = new Vector3(transform.position.x, Mathf.Clamp(y, startPoz.y - maxDistance, startPoz.y + maxDistance), transform.position.z);
    }

    public void DisableInput()
    {
        canDrag = false;
    }

    public void EnableInput()
    {
        canDrag = true;
    }

    public float GetPosition()
    {
        return transform.position.y;
    }

    public Vector3 GetStartpoz()
    {
        Debug.Log("getStartPoz");
        // Returns the bottom of the band, which is the handle position for zero throttle.
        return new Vector3(startPoz.x, startPoz.y - maxDistance, startPoz.z);
    }

    public float GetHalfPosition()
    {
        return startPoz.y;
    }
}
