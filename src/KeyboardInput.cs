/*
 * Drives the same InputProperties from the keyboard. Each GetUserInput call clears the held flags,
 * polls keys to set them and step the axes, and eases unheld axes back to 0. It then writes the
 * throttle into the AccelerationScript handle and runs GenericInput.GetUserInput. On-screen button
 * presses are ignored, because the press handlers are empty and click events are never subscribed.
 */
using UnityEngine;

public class KeyboardInput : GenericInput {

	public KeyboardInput() { }

	public override InputProperties GetUserInput() 
	{
		if (initialized)
		{
			// Flags are rebuilt from scratch on every call, so a key counts only while it is held
			// in that frame.
			rotateLeft = false;
			rotateRight = false;
			turnUp = false;
			turnDown = false;
			turnLeft = false;
			turnRight = false;
			brake = false;

			// GetKeyDown is true only on the frame the key goes down, so each press toggles once.
			if (Input.GetKeyDown(KeyCode.Space))
			{
				inputProperties.landingGear = !inputProperties.landingGear;
				Singleton<LevelManager>.Instance.inGameInterface.StopBlinking(ClippingType.LangingGearBlinking);
			}
			if (Input.GetKeyDown(KeyCode.X))
			{
				inputProperties.seatBeltOn = !inputProperties.seatBeltOn;
				Singleton<LevelManager>.Instance.inGameInterface.StopBlinking(ClippingType.SeatBeltBlinking);
			}
			if (Input.GetKeyDown(KeyCode.R))
			{
				inputProperties.engineOn = !inputProperties.engineOn;
				// Switching the engine off also zeroes the throttle. The base call then sets
				// engineOn from the throttle, so this toggle only lasts when it agrees with the
				// 0.1 threshold.
				if (!inputProperties.engineOn)
				{
					inputProperties.accelerationPercent = 0;
				}
			}
			if (Input.GetKeyDown(KeyCode.L))
			{
				inputProperties.lightsOn = !inputProperties.lightsOn;
			}
			
			if (Input.GetKey(KeyCode.A))
			{
				turnLeft = true;
				inputProperties.rotationY -= turnSpeed * Time.deltaTime;
				if (inputProperties.rotationY < -1)
				{
					inputProperties.rotationY = -1;
				}
			}
			
			if (Input.GetKey(KeyCode.D))
			{
				turnRight = true;
				inputProperties.rotationY += turnSpeed * Time.deltaTime;
				if (inputProperties.rotationY > 1)
				{
					inputProperties.rotationY = 1;
				}
			}
			
			if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
			{
				turnUp = true;
				inputProperties.rotationX += turnSpeed * Time.deltaTime;
				if (inputProperties.rotationX > 1)
				{
					inputProperties.rotationX = 1;
				}
			}
			
			if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
			{
				turnDown = true;
				inputProperties.rotationX -= turnSpeed * Time.deltaTime;
				if (inputProperties.rotationX < -1)
				{
					inputProperties.rotationX = -1;
				}
			}
			
			if (Input.GetKey(KeyCode.LeftShift))
			{
				inputProperties.engineOn = true;
				// Throttle rises at accelerationSpeed, 1 per second, so going from 0 to full takes
				// one second. Holding Shift also forces the engine on.
				inputProperties.accelerationPercent += accelerationSpeed * Time.deltaTime;
				if (inputProperties.accelerationPercent > 1)
				{
					inputProperties.brake = false;
					inputProperties.accelerationPercent = 1;
				}
			}
			
			if (Input.GetKey(KeyCode.LeftControl))
			{
				inputProperties.accelerationPercent -= accelerationSpeed * Time.deltaTime;
				if (inputProperties.accelerationPercent < 0)
				{
					inputProperties.accelerationPercent = 0;
				}
			}
			
			// Only the flag is set here; the base call copies it into inputProperties.brake.
			if (Input.GetKey(KeyCode.Z))
			{
				brake = true;
			}
			else
			{
				brake = false;
			}
			
			if (Input.GetKey(KeyCode.Q) || Input.GetKey(KeyCode.LeftArrow))
			{
				rotateLeft = true;
				// Roll steps at accelerationSpeed, 1 per second, but eases back to center at
				// turnSpeed.
				inputProperties.rotationZ -= accelerationSpeed * Time.deltaTime;
				if (inputProperties.rotationZ < -1)
				{
					inputProperties.rotationZ = -1;
				}
			}
			
			if (Input.GetKey(KeyCode.E) || Input.GetKey(KeyCode.RightArrow))
			{
				rotateRight = true;
				inputProperties.rotationZ += accelerationSpeed * Time.deltaTime;
				if (inputProperties.rotationZ > 1)
				{
					inputProperties.rotationZ = 1;
				}
			}
			if (!turnUp && !turnDown)
			{
				inputProperties.rotationX = Mathf.MoveTowards(inputProperties.rotationX, 0, turnSpeed * Time.deltaTime);
			}
			if (!turnRight && !turnLeft)
			{
				inputProperties.rotationY = Mathf.MoveTowards(inputProperties.rotationY, 0, turnSpeed * Time.deltaTime);
			}
			if (!rotateLeft && !rotateRight)
			{
				inputProperties.rotationZ = Mathf.MoveTowards(inputProperties.rotationZ, 0, turnSpeed * Time.deltaTime);
			}
			// Writing the throttle into the handle first lets the base read it back through
			// GetInput. The value therefore survives the base call, within the handle's 0..1 band.
			accelerationScript.SetInput(inputProperties.accelerationPercent);
		}
		return base.GetUserInput();
	}

	/// <summary>
	/// The defaults start with the landing gear down and everything else off; the handle is placed
	/// at acc.
	/// </summary>
	public override void InitializeInput(float acc = 0, bool engineOn = false, bool landingGear = true, bool lightsOn = false, bool seatBeltOn = false)
	{
		if (!initialized)
		{
			initialized = true;
			inputProperties.landingGear = landingGear;
			inputProperties.accelerationPercent = acc;
			inputProperties.engineOn = engineOn;
			inputProperties.lightsOn = lightsOn;
			inputProperties.seatBeltOn = seatBeltOn;
			accelerationScript = Singleton<AccelerationScript>.Instance;
			accelerationScript.Initialize(acc);
			UserInputManager.onButtonDown += Pressed;
			UserInputManager.onButtonUp += Released;
		}
	}

	protected override void Released(GameObject button, int id) 
	{

	}
	protected override void Pressed(GameObject button, int id) 
	{

	}

	public override void DisableInput()
	{
		initialized = false;
		UserInputManager.onButtonDown -= Pressed;
		UserInputManager.onButtonUp -= Released;
	}
}
