/*
 * Fills one mission entry's labels from a MissionInfo and keeps that info for GetMissionInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionProperties : MonoBehaviour
{
	[SerializeField]
	private Text destinationText;
	[SerializeField]
	private Text distanceText;
	[SerializeField]
	private Text prizeText;
	[SerializeField]
	private Text passengersText;
	[SerializeField]
	private Text selectText;

	MissionInfo missionInfo;

	public void Initialize(MissionInfo missionInfo)
	{
		this.missionInfo = missionInfo;		
		destinationText.text = GeneralFunctions.AddSpaceInString(missionInfo.airportName.ToString());		
		// The distance is converted by GeneralFunctions and shown with N0, which groups thousands
		// and drops decimals, followed by the unit suffix.
		distanceText.text = GeneralFunctions.GetDistance(missionInfo.distance).ToString("N0") + GeneralFunctions.GetDistanceUnit();
		prizeText.text = missionInfo.prize.ToString();
		passengersText.text = missionInfo.passengers.ToString();
		// The select label comes from the localized text table.
		selectText.text = TextLoaderManager.GetText(TextIds.Select.ToString());
		gameObject.name = "AirportButton";
	}

	internal MissionInfo GetMissionInfo()
	{
		return missionInfo;
	}
}
