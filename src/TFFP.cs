/*
 * First-person walker. On start it takes the main camera and removes any orbit camera from it.
 * Each frame it turns WASD into CharacterController movement and mouse drags into look angles,
 * then keeps the camera 0.8 above the body.
 */
using UnityEngine;

public class TFFP: MonoBehaviour
{
	private Camera cam;
	private CharacterController body;
	private float rx, ry;
	private Vector3 lastMousePosition;

	private float lastTouchTime;
	private bool running;
	private bool lastFrameTouched;
	
	private void Start() {
		cam = Camera.main;
		TFOrbitCamera orbit = cam.GetComponent<TFOrbitCamera>();
		if(orbit) {
			Destroy(orbit);
		}
		body = GetComponent<CharacterController>();
		lastMousePosition = Input.mousePosition;
	}

	private void Update() {
		Vector3 move = Vector3.zero;
		if(Input.GetKey(KeyCode.W)) {
			move.z = 1;
		}
		if(Input.GetKey(KeyCode.S)) {
			move.z = -1;
		}
		if(Input.GetKey(KeyCode.A)) {
			move.x = -1;
		}
		if(Input.GetKey(KeyCode.D)) {
			move.x = 1;
		}
		move *= 4;
		if(Input.GetKey(KeyCode.LeftShift)) {
			// Walking speed is 4 units per second, or 20 with Shift held (4 × 5).
			move *= 5;
		}
		if(Input.GetMouseButtonDown(0)) {
			// A press within 0.5 s of the last press sets running, which forces forward speed to
			// 20 while the button stays down.
			if(lastFrameTouched || (Time.time - lastTouchTime < 0.5f)) {
				running = true;
			}
			lastFrameTouched = true;
			lastTouchTime = Time.time;
			lastMousePosition = Input.mousePosition;
		}
		else {
			lastFrameTouched = false;
		}
		if(Input.GetMouseButton(0)) {
			Vector3 mouseDelta = lastMousePosition - Input.mousePosition;
			rx -= mouseDelta.y * 0.2f;
			ry -= mouseDelta.x * 0.2f;
			if(running) {
				move.z = 20;
			}
		}
		else {
			running = false;
		}
		Quaternion yawRotation = Quaternion.AngleAxis(ry, Vector3.up);
		Quaternion pitchRotation = Quaternion.AngleAxis(rx, Vector3.left);
		cam.transform.rotation = yawRotation * pitchRotation;
		move.y = -100;
		// Movement is turned by yaw only, so looking up or down never tilts the walking direction;
		// the y of -100 pulls the body down.
		body.Move((yawRotation * move) * Time.deltaTime);
		cam.transform.position = transform.position + new Vector3(0, 0.8f, 0);
		lastMousePosition = Input.mousePosition;
	}
}
