/*
 * Tints a cloud particle renderer to the clear-sky cloud color for the current game hour. It polls
 * every 0.2 seconds until the level's weather manager exists, takes DayTimeLightProperties from
 * its directional light, then refreshes the material's emission color once every restartCourutine
 * seconds.
 */
using System.Collections;
using UnityEngine;

public class CloudsBedColor : MonoBehaviour
{
	DayTimeLightProperties dayTimeLightProperties;
	float restartCourutine = 1;

	// Start is called before the first frame update
	void Start()
	{
		StartCoroutine(SetInstanceForWeatherManager());

	}

	IEnumerator SetInstanceForWeatherManager()
	{
		while (LevelManager.Instance.weatherManager == null)
		{
			yield return new WaitForSeconds(0.2f);
		}
		dayTimeLightProperties = LevelManager.Instance.weatherManager.GetDirectionalLight().GetComponent<DayTimeLightProperties>();

	
		StartCoroutine(UpdateColor());
		
	}

	IEnumerator UpdateColor()
	{
		while (true)
		{
			Color cloudColor = dayTimeLightProperties.GetClearSkyCloudsColor( LevelManager.Instance.gameTimeManager.GetHourOfDay() );


			ParticleSystemRenderer particleRenderer = transform.GetComponent<ParticleSystemRenderer>();

			particleRenderer.material.SetColor("_EmisColor", cloudColor);




			yield return new WaitForSeconds(restartCourutine);
		}
	}


}
