/*
 * Adds four on-screen buttons for roll and pitch on top of GenericInput's turn and brake buttons.
 * The handlers call the base first and then set held flags. GetUserInput turns those flags into
 * rotationZ and rotationX, moving each by turnSpeed per second within −1..1 and easing it back to
 * 0 when neither direction is held. It then lets the base add yaw, brake and throttle.
 */
using UnityEngine;

public class ArrowsInput : GenericInput 
{
	public ArrowsInput() {}
	protected override void Released(GameObject button, int id) 
	{
		base.Released(button, id);

		if (button.name == "RotateLeft")
		{
			usedFingers.Remove(id);
			rotateLeft = false;
		}
		if (button.name == "RotateRight")
		{
			usedFingers.Remove(id);
			rotateRight = false;
		}
		if (button.name == "Up")
		{
			usedFingers.Remove(id);
			turnUp = false;
		}
		if (button.name == "Down")
		{
			usedFingers.Remove(id);
			turnDown = false;
		}
	}
	
	protected override void Pressed(GameObject button, int id) 
	{
		base.Pressed(button, id);

		if (button.name == "RotateLeft")
		{
			usedFingers.Add(id);
			rotateLeft = true;
		}
		if (button.name == "RotateRight")
		{
			usedFingers.Add(id);
			rotateRight = true;
		}
		if (button.name == "Up")
		{
			usedFingers.Add(id);
			turnUp = true;
		}
		if (button.name == "Down")
		{
			usedFingers.Add(id);
			turnDown = true;
		}
	}
	
	public override InputProperties GetUserInput() 
	{
		if (initialized)
		{
			if (rotateLeft)
			{
				// With turnSpeed 1.6 and a 0.02 s frame, each frame adds 0.032, so full deflection
				// from 0 takes about 0.6 s.
				inputProperties.rotationZ -= turnSpeed * Time.deltaTime;
				if (inputProperties.rotationZ < -1)
				{
					inputProperties.rotationZ = -1;
				}
			}

			if (rotateRight)
			{
				inputProperties.rotationZ += turnSpeed * Time.deltaTime;
				if (inputProperties.rotationZ > 1)
				{
					inputProperties.rotationZ = 1;
				}
			}

			if (turnUp)
			{
				inputProperties.rotationX -= turnSpeed * Time.deltaTime;
				if (inputProperties.rotationX < -1)
				{
					inputProperties.rotationX = -1;
				}
			}

			if (turnDown)
			{
				inputProperties.rotationX += turnSpeed * Time.deltaTime;
				if (inputProperties.rotationX > 1)
				{
					inputProperties.rotationX = 1;
				}
			}

			// Holding both Up and Down keeps the value where it is, because the two steps cancel
			// and this return to center is skipped.
			if (!turnUp && !turnDown)
			{
				inputProperties.rotationX = Mathf.MoveTowards(inputProperties.rotationX, 0, turnSpeed * Time.deltaTime);
			}

			if (!rotateLeft && !rotateRight)
			{
				inputProperties.rotationZ = Mathf.MoveTowards(inputProperties.rotationZ, 0, turnSpeed * Time.deltaTime);
			}
		}
		return base.GetUserInput();
	}
}
