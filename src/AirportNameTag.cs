/*
 * Shows an airport name, spaced out by a helper and upper-cased.
 */
using UnityEngine;
using UnityEngine.UI;

public class AirportNameTag : MonoBehaviour
{
	[SerializeField]
	private Text nameTag;

	
	public void SetAirportName(string name)
	{
		nameTag.text = GeneralFunctions.AddSpaceInString(name).ToUpper();
	}

}
