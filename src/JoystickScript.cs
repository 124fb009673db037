/*
 * A draggable knob kept within a square of 3.5 units around its rest position. The rest position
 * is captured on the first press, and the knob snaps back to it on release. GetInput returns the
 * offset divided by 3.5, with a small dead zone.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JoystickScript : Singleton<JoystickScript>, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    private Camera inputCamera;
    private Camera Cam
    {
        get
        {
            if (inputCamera == null)
            {
                inputCamera = GameObject.Find("CanvasCamera").GetComponent<Camera>();
            }
            return inputCamera;
        }
    }

    Vector3 startPoz;
    private float maxDistance = 3.5f;
	public void Start () {

	}

	public void OnDrag(PointerEventData data)
	{
		Vector3 pointerDragged = Cam.ScreenToWorldPoint(data.position);
		transform.position = new Vector3(Mathf.Clamp(pointerDragged.x, startPoz.x - maxDistance, startPoz.x + maxDistance), Mathf.Clamp(pointerDragged.y, startPoz.y - maxDistance, startPoz.y + maxDistance), transform.position.z);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		// A zero vector marks the rest position as not yet captured; until it is captured,
		// GetInput returns zero.
		if (startPoz == Vector3.zero)
		{
			startPoz = transform.position;
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		Debug.Log("UP");
		transform.position = startPoz;
	}

	public Vector2 GetInput()
	{
		Vector2 output = Vector2.zero;
		if (transform != null && startPoz != Vector3.zero)
		{
			// The value is positive when the knob is left of or below rest. Example: 1.75 units
			// left gives 0.5.
			output.x = (startPoz.x - transform.position.x) / maxDistance;
			output.y = (startPoz.y - transform.position.y) / maxDistance;
			// Dead zone: offsets under 0.05, which is 0.175 units, count as centered.
			if (Mathf.Abs(output.x) < 0.05f)
			{
				output.x = 0;
			}
			if (Mathf.Abs(output.y) < 0.05f)
			{
				output.y = 0;
			}
		}
		return output;
	}
}
