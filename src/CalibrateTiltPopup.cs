/*
 * Shows tilt calibration instructions and, on a click, stores the device's current z-axis
 * acceleration as the level's tilt origin, then closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalibrateTiltPopup : GenericPopup
{
	[SerializeField]
	Text mainText;
	[SerializeField]
	Text secondText;

	public override void Start ()
	{
		base.Start ();

		mainText.text = TextLoaderManager.GetText (TextIds.TiltCalibrateInfo1.ToString (), true);
		secondText.text = TextLoaderManager.GetText (TextIds.TiltCalibrateInfo2.ToString (), true);
	}
	
	public override void PerformClickActionsPopup (GameObject button, int id)
	{
		base.PerformClickActionsPopup (button, id);

		// There is no button-name check, so any button in the popup records the current tilt.
		LevelManager.Instance.UpdateOrigin (Input.acceleration.z);
		ClosePopup (true);
	}
}
