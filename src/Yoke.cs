/*
 * Moves a yoke model each frame, following pointToFollow and easing its pitch and the child's roll
 * toward joystick input.
 */
using UnityEngine;

public class Yoke : MonoBehaviour {

	[SerializeField]
	private Transform pointToFollow;

	[SerializeField]
	private Transform objToRotate;

	private Vector2 input;

	private float xValue;
	private float zValue;

	private float maxPitch = 30f;
	private float maxRoll = 80f;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		xValue = transform.localEulerAngles.x;
		zValue = objToRotate.localEulerAngles.z;

		// Euler angles read back as 0..360, so values past the limit become negative, e.g. 350
		// turns into -10.
		if(xValue > maxPitch)
			xValue -= 360;

		if (zValue > maxRoll)
			zValue -= 360;

		input = Singleton<JoystickScript>.Instance.GetInput();
		// Closes 5 × deltaTime of the gap each frame toward ±30° pitch and ±80° roll.
		xValue = Mathf.Lerp(xValue, -input.y * maxPitch, Time.deltaTime * 5);
		zValue = Mathf.Lerp(zValue, input.x * maxRoll, Time.deltaTime * 5);

		transform.position = pointToFollow.position;
		transform.localEulerAngles = new Vector3(xValue, 0f, 0f);
		objToRotate.localEulerAngles = new Vector3(0f, 0f, zValue);
	}
}
