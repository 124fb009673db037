/*
 * Takes pitch and roll from the on-screen joystick on each call, then lets GenericInput add yaw,
 * brake, throttle and engine state.
 */
using UnityEngine;

public class JoystickInput : GenericInput {

	JoystickScript joystickScript;

	public JoystickInput() { }

	public override void InitializeInput(float acc, bool engineOn, bool landingGear, bool lightsOn, bool seatBeltOn)
	{
		if (!initialized)
			joystickScript = Singleton<JoystickScript>.Instance;
		
		base.InitializeInput(acc, engineOn, landingGear, lightsOn, seatBeltOn);
	}
	
	public override InputProperties GetUserInput() 
	{
		if (initialized)
		{
			inputProperties.rotationX = joystickScript.GetInput().y;
			// Roll is the negated horizontal deflection. Both axes are replaced on each call, so
			// they follow the stick directly with no easing.
			inputProperties.rotationZ = -joystickScript.GetInput().x;
		}
		return base.GetUserInput();
	}

	public override void DisableInput()
	{
		
		base.DisableInput();
		joystickScript = null;
	}
}
