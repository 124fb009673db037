/*
 * Runs the garage view: it spawns a plane model for display, loads that plane's camera presets and
 * orbits the camera around the model from input. InstantiatePlane replaces the shown model, loads
 * the matching CameraGarageProperties asset, applies its presets and field of view, and caches the
 * PlaneVisuals that GetPlaneVisual returns. Each frame Update orbits the camera unless another
 * input camera is active; ResetCameraPosition eases the orbit back to its origin, and
 * MoveCameraInPosition tweens the camera holder to a named preset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GarageProperties : Singleton<GarageProperties>
{
	[Header("GameObjects")]
	public Transform cameraHolder;
	public Transform rotateAroundCamera;
	public Transform zoomCamera;
	public Camera cameraObj;
	public Transform planeHolder;

	public PIDI_PlanarReflection floorReflection;

	GameObject garagePlane;

	//Camera	
	bool resetPress = false;
	/// <summary>
	/// Accumulated pitch of the orbit in degrees, kept so the vertical limits can be enforced
	/// without reading angles back from the transform.
	/// </summary>
	float xStep = 0;

	float maxZoomOut = 6;
	float fieldOfView = 60;

	float resetSpeed = 0.5f;


	#region Camera Positions

	Vector3 startPosition;
	Vector3 startRotation;

	Vector3 leftWingPosition;
	Vector3 leftWingRotation;

	Vector3 rightWingPosition;
	Vector3 rightWingRotation;

	Vector3 bodyPosition;
	Vector3 bodyRotation;

	Vector3 tailPosition;
	Vector3 tailRotation;	

	#endregion


	CameraInputProperties cameraInputProperties;
	/// <summary>
	/// While set, Update ignores camera input entirely.
	/// </summary>
	internal bool otherInputCameraIsActive;


	PlaneVisuals planeVisual;

	//Camera Changing Data
	CameraGarageProperties cameraGarageProperties;

	float rotateAroundXDownLimit = -5;
	float rotateAroundXUpLimit = 15;

	private GameStatusTracker gameStatus;
	private GameStatusTracker GameStatus
	{
		get
		{
			if(gameStatus == null)
				gameStatus = GameManager.Instance.GameStatus;

			return gameStatus;
		}
	}

	public PlaneVisuals InstantiatePlane(PlaneName planeName)
	{
		// Only the first child is removed, and Destroy is deferred to the end of the frame, so the
		// old model still exists while the new one is set up.
		if (planeHolder.childCount > 0)
			Destroy(planeHolder.GetChild(0).gameObject);			

		garagePlane = Instantiate(Resources.Load<GameObject>("Airplanes/Graphics/" + planeName.ToString() + "-Graphics"));
		garagePlane.SetLayer(LayerMask.NameToLayer(LayerNames.Garage.ToString()), true);


		garagePlane.transform.SetParent(planeHolder);
		garagePlane.transform.localPosition = Vector3.zero;
		garagePlane.transform.localEulerAngles = Vector3.zero;
		garagePlane.transform.localScale = Vector3.one;

		// The asset path is GarageCameras/ plus the plane name plus GarageCamera; SetupCamera
		// reads it next.
		cameraGarageProperties = Resources.Load<CameraGarageProperties>("GarageCameras/" + planeName + "GarageCamera");




		SetupCamera();
		PrparePlaneToShow();

		// Visual upgrades are applied only to owned planes; other planes keep the prefab's look.
		if (GameStatus.OwnedPlane(planeName))
		{
			planeVisual.UpdateVisualUpgrades(GameStatus.GetMyPlaneVisualUpgrade(planeName));
		}

		return planeVisual;
	}

	public void PrparePlaneToShow()
	{
		planeVisual = garagePlane.GetComponent<PlaneVisuals>();

		planeVisual.PreparePlaneToShow();
	}




	void SetupCamera()
	{
		// Starts the orbit reset before the new presets are loaded; the reset acts on the orbit
		// transform, not on cameraHolder.
		ResetCameraPosition();


		startPosition = cameraGarageProperties.startPosition;
		startRotation = cameraGarageProperties.startRotation;


		leftWingPosition = cameraGarageProperties.leftWingPosition;
		leftWingRotation = cameraGarageProperties.leftWingRotation;


		rightWingPosition = cameraGarageProperties.rightWingPosition;
		rightWingRotation = cameraGarageProperties.rightWingRotation;


		bodyPosition = cameraGarageProperties.bodyPosition;
		bodyRotation = cameraGarageProperties.bodyRotation;


		tailPosition = cameraGarageProperties.tailPosition;
		tailRotation = cameraGarageProperties.tailRotation;


		maxZoomOut = cameraGarageProperties.maxZoomOut;
		fieldOfView = cameraGarageProperties.fieldOfView;


		cameraObj.fieldOfView = fieldOfView;


		SetCameraToStartPosition();
	}

	public void ShowGarage(bool show)
	{
		gameObject.SetActive(show);
		// Hiding stops the reset coroutine before it clears its flag.
		resetPress = false;

		if (show)
		{
			// The planar floor reflection runs only at High quality.
			if (GameManager.Instance.SettingsManager.QualityLevel != QualityLevel.High)
			{
				floorReflection.enabled = false;
			}
			else
				floorReflection.enabled = true;

			// Since the flag was just cleared, showing the garage always starts a new reset.
			ResetCameraPosition();
		}
	}

	public PlaneVisuals GetPlaneVisual()
	{
		return planeVisual;
	}

	void SetCameraToStartPosition()
	{
		// The zoom camera sits maxZoomOut units behind the holder along local z.
		zoomCamera.localPosition = new Vector3(0, 0, -maxZoomOut);

		cameraHolder.localPosition = startPosition;
		cameraHolder.localEulerAngles = startRotation;
	}


	private void Update()
	{
		if (otherInputCameraIsActive)
			return;

		cameraInputProperties = LevelManager.Instance.cameraInput.GetCameraInput();

		RotateCamera(cameraInputProperties.rotateCamera);
	}



	/// <summary>
	/// Input y yaws around world up through the plane, and input x pitches about the orbit's right
	/// axis; both are scaled by 1/3.5.
	/// </summary>
	void RotateCamera(Vector2 rotateCamera)
	{
		Vector2 inputValue = rotateCamera;

		//Flip Orizontally
		rotateAroundCamera.RotateAround(planeHolder.transform.position, Vector3.up, -inputValue.y / 3.5f);

		//Flip Vertically	
		if (xStep + inputValue.x / 3.5f > rotateAroundXUpLimit)
		{
			// Clamps at the limit: with xStep 14 and input x 7 the step of 2 would reach 16, so
			// the orbit turns only 1 degree and xStep becomes 15.
			rotateAroundCamera.RotateAround(planeHolder.transform.position, rotateAroundCamera.right, rotateAroundXUpLimit - xStep);
			xStep = rotateAroundXUpLimit;
		}
		else if (xStep + inputValue.x / 3.5f < rotateAroundXDownLimit)
		{
			rotateAroundCamera.RotateAround(planeHolder.transform.position, rotateAroundCamera.right, rotateAroundXDownLimit - xStep);
			xStep = rotateAroundXDownLimit;
		}
		else
		{
			if (inputValue.x < 0)
			{
				RaycastHit hit;

				// Pitch from negative input is applied only when no collider lies within 0.3 units
				// straight below the camera.
				if (!Physics.Linecast(rotateAroundCamera.position, rotateAroundCamera.position - new Vector3(0, 0.3f, 0), out hit))
				{
					xStep += inputValue.x / 3.5f;
					rotateAroundCamera.RotateAround(planeHolder.transform.position, rotateAroundCamera.right, inputValue.x / 3.5f);
				}
			}
			else
			{
				xStep += inputValue.x / 3.5f;
				rotateAroundCamera.RotateAround(planeHolder.transform.position, rotateAroundCamera.right, inputValue.x / 3.5f);
			}
		}
	}



	public void ResetCameraPosition()
	{
		// The flag lets only one reset coroutine run at a time.
		if (!resetPress)
		{
			resetPress = true;
			StartCoroutine(ResetCameraSmooth());
		}
	}

	public void MoveCameraInPosition(GarageCameraPosition posEnum)
	{
		Vector3 pos, rot;

		float time = 0.5f;

		switch (posEnum)
		{
			case GarageCameraPosition.Start:
				pos = startPosition;
				rot = startRotation;
				break;
			case GarageCameraPosition.LeftWing:
				pos = leftWingPosition;
				rot = leftWingRotation;
				break;
			case GarageCameraPosition.RightWing:
				pos = rightWingPosition;
				rot = rightWingRotation;
				break;
			case GarageCameraPosition.Body:
				pos = bodyPosition;
				rot = bodyRotation;
				break;
			// Tail and any other value fall through to the tail preset.
			default:
				pos = tailPosition;
				rot = tailRotation;
				break;
		}

		// The position and rotation tweens both run over 0.5 seconds with linear easing.
		TweenManager moveTween = new TweenManager();
		TweenManager rotateTween = new TweenManager();

		moveTween.MakeTween(MoveTween.MoveTo, cameraHolder.gameObject, pos.x, pos.y, pos.z, time, iTween.EaseType.linear, true);
		rotateTween.MakeTween(MoveTween.RotateTo, cameraHolder.gameObject, rot.x, rot.y, rot.z, time, iTween.EaseType.linear, true);
	}

	IEnumerator ResetCameraSmooth()
	{
		// Speeds come from the starting offset and angle divided by resetSpeed, so the return
		// takes about 0.5 seconds whatever the distance; an offset of 2 moves at 4 units per
		// second.
		float maxDistance = Mathf.Max(Mathf.Abs(rotateAroundCamera.localPosition.x),
									  Mathf.Abs(rotateAroundCamera.localPosition.y),
									  Mathf.Abs(rotateAroundCamera.localPosition.z));

		float maxAngle = Quaternion.Angle(Quaternion.identity, rotateAroundCamera.localRotation);

		while (rotateAroundCamera.localPosition.x > 0.01f || rotateAroundCamera.localPosition.y > 0.01f || rotateAroundCamera.localPosition.z > 0.01f ||
			rotateAroundCamera.localEulerAngles.x > 0.01f || rotateAroundCamera.localEulerAngles.y > 0.01f || rotateAroundCamera.localEulerAngles.z > 0.01f)
		{

			rotateAroundCamera.localPosition = Vector3.MoveTowards(rotateAroundCamera.localPosition, Vector3.zero, maxDistance * Time.deltaTime / resetSpeed);
			rotateAroundCamera.localRotation = Quaternion.RotateTowards(rotateAroundCamera.localRotation, Quaternion.identity, maxAngle * Time.deltaTime / resetSpeed);

			yield return null;
		}
		// Snaps exactly to the origin and zeroes xStep so the pitch limits start over from level.
		rotateAroundCamera.localPosition = Vector3.zero;
		rotateAroundCamera.localRotation = Quaternion.identity;

		xStep = 0;
		resetPress = false;
	}
}
