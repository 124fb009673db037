/*
 * Plain record of one input frame. The copy constructor takes a field-by-field snapshot, which
 * matters because GenericInput keeps updating and returning a single instance. The input classes
 * keep the rotation axes within −1..1.
 */
using UnityEngine;

public class InputProperties {

	public float accelerationPercent;
	public bool landingGear;
	public bool engineOn;
	public bool lightsOn;
	public bool seatBeltOn;
	public float rotationX;
	public float rotationY;
	public float rotationZ;
	public bool brake;
	
	public InputProperties() { }

	public InputProperties(InputProperties input)
	{
		accelerationPercent = input.accelerationPercent;
		landingGear = input.landingGear;
		engineOn = input.engineOn;
		lightsOn = input.lightsOn;
		seatBeltOn = input.seatBeltOn;
		rotationX = input.rotationX;
		rotationY = input.rotationY;
		rotationZ = input.rotationZ;
		brake = input.brake;
	}
}
