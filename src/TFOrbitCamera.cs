/*
 * Orbit camera around a ground point. Left drag changes yaw and pitch, middle drag pans the point,
 * and scrolling zooms. After each change, UpdateTransform rebuilds the pose by backing the camera
 * off along its view.
 */
using UnityEngine;

public class TFOrbitCamera: MonoBehaviour
{
	private float ry;
	private float rx = 45;
	private float zoom = 300;
	private Vector3 pos = Vector3.zero;
	private Vector3 lastMousePosition = Vector3.zero;

	private void Start() {
		UpdateTransform();
	}

	private void Update() {
		if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(2)) {
			lastMousePosition = Input.mousePosition;
		}
		if(Input.GetMouseButton(0)) {
			Vector3 mouseDelta = Input.mousePosition-lastMousePosition;
			lastMousePosition = Input.mousePosition;
			float dx = mouseDelta.x*0.5f;
			float dy = mouseDelta.y*0.5f;
			rx -= dy;
			ry += dx;
			while(ry > 360) {
				ry -= 360;
			}
			while(ry < 0) {
				ry += 360;
			}
			// Pitch stays between 1 and 89 degrees, so the camera always looks down at the point
			// from above.
			rx = Mathf.Clamp(rx, 1, 89);
			UpdateTransform();
		}
		if(Input.GetMouseButton(2)) {
			Vector3 mouseDelta = Input.mousePosition-lastMousePosition;
			lastMousePosition = Input.mousePosition;
			Vector3 shift = Vector3.zero;
			shift.z = -mouseDelta.y;
			shift.x = -mouseDelta.x;
			// Panning scales with zoom: at zoom 300, a 10-pixel drag moves the point 15 units
			// along the yaw-turned ground axes.
			pos += Quaternion.AngleAxis(ry, Vector3.up)*shift*zoom*0.005f;
			UpdateTransform();
		}
		float scroll = Input.GetAxis("Mouse ScrollWheel");
		if(scroll != 0) {
			zoom -= scroll*zoom;
			zoom = Mathf.Clamp(zoom, 10, 2000);
			UpdateTransform();
		}
	}

	private void UpdateTransform() {
		transform.position = pos;
		transform.rotation = Quaternion.Euler(rx, ry, 0);
		transform.Translate(0,0,-zoom);
	}
}
