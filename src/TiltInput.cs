/*
 * Turns device tilt into roll and pitch for GenericInput and lets a Brake button push
 * accelerationPercent below zero. Each axis has a dead zone, is scaled by the settings sensitivity
 * read in InitializeInput, divided by its maximum tilt and clamped to -1..1. Pitch is measured
 * from origin, which UpdateTilt replaces.
 */
using UnityEngine;

public class TiltInput : GenericInput
{
	private float accelerationX;
	private float accelerationZ;
	private float maxXTilt = 0.25f;
	private float maxZTilt = 0.1f;
	public float origin = -0.5f;
	private float neutralX = 0.1f;
	private float neutralZ = 0.05f;
	private float tiltSensitivity = 1.0f;

	public override void UpdateTilt(float origin)
	{
		base.UpdateTilt(origin);
		this.origin = origin;
	}

	protected override void Released(GameObject button, int id)
	{
		base.Released(button, id);
		if (button.name == "Brake")
			brake = false;
	}

	protected override void Pressed(GameObject button, int id)
	{
		base.Pressed(button, id);
		if (button.name == "Brake")
			brake = true;
	}

	public override void InitializeInput (float acc, bool engineOn, bool landingGear, bool lightsOn, bool seatBeltOn)
	{
		base.InitializeInput (acc, engineOn, landingGear, lightsOn, seatBeltOn);
		tiltSensitivity = Singleton<GameManager>.Instance.SettingsManager.TiltSensitivity; 
		Debug.Log("INIT TILT CONTROL    "+ landingGear);
	}

	public override InputProperties GetUserInput()
	{
		if (initialized)
		{
			// Readings within ±neutralX give 0; larger ones are shifted toward zero by neutralX,
			// e.g. x 0.3 gives 0.2, and 0.2 / 0.25 = 0.8 roll at sensitivity 1.
			if (Input.acceleration.x > neutralX || Input.acceleration.x < -neutralX)
			{
				accelerationX = Input.acceleration.x - Mathf.Sign(Input.acceleration.x) * neutralX;
			}
			else
			{
				accelerationX = 0;
			}

			// Pitch works around origin: z -0.7 with origin -0.5 gives -0.2, minus the dead zone
			// -0.15, and -0.15 / 0.1 = -1.5 is clamped to -1.
			if (Input.acceleration.z - origin> neutralZ || Input.acceleration.z- origin < -neutralZ)
			{
				accelerationZ = Input.acceleration.z - origin - Mathf.Sign(Input.acceleration.z - origin) * neutralZ;
			}
			else
			{
				accelerationZ = 0;
			}
		
			accelerationX *= tiltSensitivity;
			accelerationZ *= tiltSensitivity;
			
			inputProperties.rotationZ = accelerationX / maxXTilt;
            if (inputProperties.rotationZ < -1)
            {
                inputProperties.rotationZ = -1;
            }
            if (inputProperties.rotationZ > 1)
            {
                inputProperties.rotationZ = 1;
            }
			inputProperties.rotationX = accelerationZ / maxZTilt;
            if (inputProperties.rotationX < -1)
            {
                inputProperties.rotationX = -1;
            }
            if (inputProperties.rotationX > 1)
            {
                inputProperties.rotationX = 1;
            }

			// Holding Brake lowers accelerationPercent by accelerationSpeed per second; below zero
			// it is pinned at -0.1 with brake set, and releasing resets it to 0 and clears brake.
			if (brake)
			{
				inputProperties.accelerationPercent -= accelerationSpeed * Time.deltaTime;
				if (inputProperties.accelerationPercent < 0)
				{
					inputProperties.brake = true;
					inputProperties.accelerationPercent = -0.1f;
				}
			}
			if (!brake)
			{
				if (inputProperties.accelerationPercent < 0)
				{
					inputProperties.accelerationPercent = 0;
					inputProperties.brake = false;
				}
			}
       }			
		
        return base.GetUserInput();
    }
    

}
