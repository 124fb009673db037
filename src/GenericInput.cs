/*
 * Base for the touch input schemes. It hooks the shared UserInputManager button events and keeps a
 * flag for each held button. Each GetUserInput call folds those flags and the throttle slider into
 * one InputProperties, and the same instance is updated and returned every time. Subclasses
 * override the handlers and call the base, or set rotations before calling base.GetUserInput,
 * which then handles yaw, brake, throttle and engine state.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenericInput : IUserInput
{
	protected InputProperties inputProperties = new InputProperties();
	protected bool initialized;
	/// <summary>
	/// Rate, in units per second, at which a rotation axis moves toward ±1 or back to 0.
	/// </summary>
	protected float turnSpeed = 1.6f;
	protected float accelerationSpeed = 1;
	
	protected bool rotateLeft;
	protected bool rotateRight;
	
	protected bool turnLeft;
	protected bool turnRight;
	protected bool turnUp;
	protected bool turnDown;
	
	protected bool brake;
	
	protected bool landingGear;
	
	protected List<int> usedFingers = new List<int>();

	protected AccelerationScript accelerationScript;

	public GenericInput() { }
	
	public virtual void InitializeInput(float acc, bool engineOn, bool landingGear, bool lightsOn, bool seatBeltOn) 
	{ 
		if (!initialized)
		{
			UserInputManager.onButtonDown += Pressed;
			UserInputManager.onButtonUp += Released;
			UserInputManager.onButtonClick += Clicked;
			// The AccelerationScript singleton must exist before this call; Initialize then places
			// its handle at the given throttle.
			accelerationScript = Singleton<AccelerationScript>.Instance;
			inputProperties.landingGear = landingGear;
			inputProperties.accelerationPercent = acc;
			inputProperties.engineOn = engineOn;
			inputProperties.lightsOn = lightsOn;
			inputProperties.seatBeltOn = seatBeltOn;
			initialized = true;
			accelerationScript.Initialize(acc);
		}

	}

	public virtual void UpdateTilt(float origin)
	{
		
	}

	public virtual void ActivateLandingGear()
	{
		inputProperties.landingGear = true;
	}

	public virtual void ActivateLights()
	{
		inputProperties.lightsOn = true;
	}

	public virtual void DeactivateLights()
	{
		inputProperties.lightsOn = false;
	}

	public virtual void ActivateSeatBelt()
	{
		inputProperties.seatBeltOn = true;
	}

	protected virtual void Clicked(GameObject button, int id)
	{
		// Each toggle button flips its flag and plays the tap sound. The landing gear and seat
		// belt buttons also stop their blinking reminder.
		if (button.name == "LandingGear")
		{
			inputProperties.landingGear = !inputProperties.landingGear;
			Singleton<GameManager>.Instance.SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
			Singleton<LevelManager>.Instance.inGameInterface.StopBlinking(ClippingType.LangingGearBlinking);
		}
		if (button.name == "Lights")
		{
			inputProperties.lightsOn = !inputProperties.lightsOn;
			Singleton<GameManager>.Instance.SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
		}
		if (button.name == "SeatBelt")
		{
			inputProperties.seatBeltOn = !inputProperties.seatBeltOn;
			Singleton<GameManager>.Instance.SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            Singleton<LevelManager>.Instance.inGameInterface.StopBlinking(ClippingType.SeatBeltBlinking);
		}
}

	protected virtual void Released(GameObject button, int id) 
	{

		if (button.name == "TurnLeft")
		{
			usedFingers.Remove(id);
			turnLeft = false;
		}
		if (button.name == "TurnRight")
		{
			usedFingers.Remove(id);
			turnRight = false;
		}

		if (button.name == "Brake")
		{
			usedFingers.Remove(id);
			brake = false;
		}
	}

	protected virtual void Pressed(GameObject button, int id) 
	{

		if (button.name == "TurnLeft")
		{
			usedFingers.Remove(id);
			turnLeft = true;
		}
		if (button.name == "TurnRight")
		{
			usedFingers.Remove(id);
			turnRight = true;
		}

		if (button.name == "Brake")
		{
			usedFingers.Add(id);
			brake = true;
		}
	}

	public virtual InputProperties GetUserInput()
	{
		if (initialized)
		{
			if (brake)
			{
				inputProperties.brake = true;
			}
			else
			{
				inputProperties.brake = false;
			}

			if (turnRight)
			{
				// Uses the same stepping as the other axes: 1.6 per second, clamped to −1..1.
				inputProperties.rotationY += turnSpeed * Time.deltaTime;
				if (inputProperties.rotationY > 1)
				{
					inputProperties.rotationY = 1;
				}
			}
			
			if (turnLeft)
			{
				inputProperties.rotationY -= turnSpeed * Time.deltaTime;
				if (inputProperties.rotationY < -1)
				{
					inputProperties.rotationY = -1;
				}
			}

			if (!turnLeft && !turnRight)
			{
				inputProperties.rotationY = Mathf.MoveTowards(inputProperties.rotationY, 0, turnSpeed * Time.deltaTime);
			}

			// Throttle always comes from the slider handle, overwriting any value a subclass set
			// before this call.
			inputProperties.accelerationPercent = accelerationScript.GetInput();
			// The engine turns on above 0.1 and off below it; at exactly 0.1 it keeps its current
			// state.
			if (!inputProperties.engineOn && inputProperties.accelerationPercent > 0.1f)
			{
				inputProperties.engineOn = true;
			}
			else if (inputProperties.engineOn && inputProperties.accelerationPercent < 0.1f)
			{
				inputProperties.engineOn = false;
			}
		}
		return inputProperties;
	}

	public virtual void DisableInput()
	{
		// Clearing the flag first makes GetUserInput skip all work, so the nulled script below is
		// never touched there.
		initialized = false;
		accelerationScript = null;
		UserInputManager.onButtonDown -= Pressed;
		UserInputManager.onButtonUp -= Released;
		UserInputManager.onButtonClick -= Clicked;
	}
}
