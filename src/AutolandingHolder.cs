/*
 * Plays a scripted landing sequence. Enabling it spawns the selected plane's visual under
 * planeParent, fires the animator trigger named after that plane and turns on its own camera.
 * While landing, each frame copies the visual's pose onto the level's plane engine and drives
 * propellers and engine sound from currentRpm. WheelOnGround starts tire smoke and the slow-down,
 * and AnimationDone hands the plane to the level's start placement, disables the object, restores
 * its saved transform and destroys the visual.
 */
using UnityEngine;

public class AutolandingHolder : MonoBehaviour
{

	private Animator controller;
	public Animator AnimatorController
	{
		get
		{
			if (controller == null)
				controller = transform.GetComponent<Animator>();

			return controller;
		}

	}

	[SerializeField]
	private Camera myCamera;

	private GameStatusTracker gameStatus;
	private GameStatusTracker GameStatus
	{
		get
		{
			if (gameStatus == null)
				gameStatus = GameManager.Instance.GameStatus;
			return gameStatus;
		}
	}


	[SerializeField]
	private Transform planeParent;

	private float currentRpm = 3500;
	private float forwardSpeed = 170;

	private PlaneVisuals planeVisual;
	private bool landing = false;
	private bool wheelsOnGround = false;

	// Start is called before the first frame update
	void Start()
	{
		// Saved so AnimationDone can put the holder back where the scene placed it.
		originalPosition = transform.localPosition;
		originalRotation = transform.localEulerAngles;
		originalParent = transform.parent;


		EnableAutolandingObject(false);
	}





	public void EnableAutolandingObject(bool val)
	{		
		AnimatorController.enabled = val;
		myCamera.enabled = val;

		if (val)
		{
			InstantiatePlane();
			AnimatorController.SetTrigger(GameStatus.SelectedPlane.ToString());
		}
		else
			wheelsOnGround = false;


		landing = val;
	}


	void InstantiatePlane()
	{
		// The prefab path is built from the plane enum name, so each plane needs a matching
		// Graphics prefab under Resources.
		planeVisual = Instantiate<GameObject>(Resources.Load<GameObject>("Airplanes/Graphics/" + GameStatus.SelectedPlane.ToString() + "-Graphics"), planeParent).GetComponent<PlaneVisuals>();
		planeVisual.gameObject.SetLayer(LayerMask.NameToLayer(LayerNames.Default.ToString()), true);
		planeVisual.transform.localPosition = Vector3.zero;
		planeVisual.transform.localRotation = Quaternion.identity;


		planeVisual.ActivateInterior(false);
		planeVisual.Initialize(GameStatus.GetMyPlaneVisualUpgrade(GameStatus.SelectedPlane), 1000, 6000, true);
		planeVisual.HideJetTrail();

		// PlaneDamage picks the engine fire: 0 hides it, -1 shows the left fire and 1 the right;
		// other values leave the visual as initialized.
		if (GameStatus.PlaneDamage == 0)
			planeVisual.HideJetFire();

		if (GameStatus.PlaneDamage == -1)
			planeVisual.ShowLeftJetFire(true);

		if (GameStatus.PlaneDamage == 1)
			planeVisual.ShowRightJetFire(true);


		// Lights are on before hour 7 and after hour 19.
		if (LevelManager.Instance.gameTimeManager.GetHourOfDay() < 7 || LevelManager.Instance.gameTimeManager.GetHourOfDay() > 19)
		{
			planeVisual.TurnOnLights(true);
		}
		else
		{
			planeVisual.TurnOnLights(false);
		}

	}


	private void Update()
	{
		if (landing)
		{
			LevelManager.Instance.planeEngine.transform.position = planeVisual.transform.position;
			LevelManager.Instance.planeEngine.transform.rotation = planeVisual.transform.rotation;

			if (wheelsOnGround)
			{
				// After touchdown the rpm falls from 3500 to 1000 at 250 per second and the speed
				// from 170 to 0 at 17 per second, so both take about ten seconds.
				currentRpm = Mathf.MoveTowards(currentRpm, 1000, 250 * Time.deltaTime);
				forwardSpeed = Mathf.MoveTowards(forwardSpeed, 0, 17 * Time.deltaTime);

			}
			planeVisual.UpdatePropellars(currentRpm);
			planeVisual.planeSounds.EngineLoopSound(true, currentRpm);
		}
	}

	public float GetForwardSpeed()
	{
		return forwardSpeed;
	}

	/// <summary>
	/// Starts every tire smoke system and plays the tire sound once per system.
	/// </summary>
	public void WheelOnGround()
	{
		for (int i = 0; i < planeVisual.tireSmoke.Length; i++)
		{
			planeVisual.tireSmoke[i].gameObject.SetActive(true);
			planeVisual.tireSmoke[i].Play();
			planeVisual.planeSounds.TireSound();
		}

		wheelsOnGround = true;
	}


	private Vector3 originalPosition;
	private Vector3 originalRotation;
	private Transform originalParent;

	public void SetDefaultValues()
	{

	}

	public void AnimationDone()
	{

		// Runs before the visual is destroyed, because it reads that visual's transform.
		LevelManager.Instance.PutPlaneOnStart(planeVisual.transform);

		EnableAutolandingObject(false);

		transform.SetParent(originalParent);
		transform.localPosition = originalPosition;
		transform.localEulerAngles = originalRotation;

		Destroy(planeVisual.gameObject);
	}

}
