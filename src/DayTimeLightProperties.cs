/*
 * Drives the directional light, ambient light, fog and a skybox material from the hour of day and
 * a clear-to-storm blend. Initialize must run first, since it caches the Light and installs the
 * skybox copy that SetDayTime writes to. SetDayTime blends the clear and storm atmosphere, sets
 * the sky parameters and tilts the light, and the cloud color getters let other objects sample the
 * same gradients.
 */
using UnityEngine;


public class DayTimeLightProperties : MonoBehaviour
{
    
	[System.Serializable]
	public struct DayNightAtmosphereProperties
	{
		public Gradient nightDayColor;
		public Gradient ambientColor;
		public Gradient nightDayFogColor;
		public float fogDistance;
		public Gradient cloudsColor;
	}

	[System.Serializable]
	public struct SkyProperties
	{
		public AnimationCurve skyGradientCurve;
		public AnimationCurve sunSizeCurve;
		public Gradient sunTintColor;
		public Gradient skyTopColor;
		public Gradient skyMiddleColor;
		public Gradient skyEquatorColor;
		public Gradient skyGroundColor;
	}

	public AnimationCurve lightCurve;

	[SerializeField]
	private DayNightAtmosphereProperties clearSky;

	[SerializeField]
	private DayNightAtmosphereProperties stormSky;

	[SerializeField]
	private SkyProperties skyProperties;

	private Material skyMat;

	private Light mainLight;

	public void Initialize(float hour, float stormDistance)
	{
		mainLight = GetComponent<Light>();

		// Copying the material keeps runtime changes off the loaded asset.
		skyMat = new Material((Resources.Load("Skybox") as Material));
		RenderSettings.skybox = skyMat;

		SetDayTime(hour, stormDistance);
	}



	/// <summary>
	/// Returns 90 for hours from 13.5 up to 24 and 0 for every other hour.
	/// </summary>
	float GetRotationVal(float hour)
	{
		float rotationX = 0;

		if (hour >= 13.5f && hour < 21)
		{
			rotationX = 90;
		}
		else if (hour >= 21 && hour < 24)
		{
			rotationX = 90;
		}
		else if (hour >= 0 && hour < 6)
		{
			rotationX = 0;
		}

		return rotationX;
	}




	public void SetDayTime(float hour, float distance)
	{
		SetAtmosphere(hour, distance);

		SetSky(hour);

		

		float rotateX = GetRotationVal(hour);


		float lightAngle = 0;

		// With the afternoon base of 90 the angle is 180 minus 90 times the curve, otherwise it is
		// 90 times the curve; a curve value of 0.5 gives 135 at hour 18 and 45 in the morning.
		if (rotateX != 0 && rotateX != 180)
		{
			lightAngle = rotateX + (90 - 90 * Mathf.Abs(lightCurve.Evaluate(hour)));
		}
		else
		{
			lightAngle = rotateX + 90 * Mathf.Abs(lightCurve.Evaluate(hour));
		}
		transform.rotation = Quaternion.Euler(lightAngle, 0, 0);

	}


	void SetSky(float hour)
	{
		// Curves are keyed by the raw hour, while gradients take hour/24 because they span 0 to 1.
		skyMat.SetFloat("_SunSize", skyProperties.sunSizeCurve.Evaluate(hour));
		skyMat.SetFloat("_SkyExponent", skyProperties.skyGradientCurve.Evaluate(hour));
		skyMat.SetColor("_SunTint", skyProperties.sunTintColor.Evaluate(hour / 24));
		skyMat.SetColor("_SkyTopColor", skyProperties.skyTopColor.Evaluate(hour / 24));
		skyMat.SetColor("_SkyMidColor", skyProperties.skyMiddleColor.Evaluate(hour / 24));
		skyMat.SetColor("_SkyEquatorColor", skyProperties.skyEquatorColor.Evaluate(hour / 24));
		skyMat.SetColor("_GroundColor", skyProperties.skyGroundColor.Evaluate(hour / 24));
	}


	void SetAtmosphere(float hour, float distance)
	{
		// distance weights the clear sky and 1 - distance weights the storm sky, so 0.25 gives a
		// quarter clear and three quarters storm.
		mainLight.color = clearSky.nightDayColor.Evaluate(hour / 24) * distance + stormSky.nightDayColor.Evaluate(hour / 24) * (1 - distance);
		RenderSettings.ambientLight = clearSky.ambientColor.Evaluate(hour / 24) * distance + stormSky.ambientColor.Evaluate(hour / 24) * (1 - distance);
		RenderSettings.fogColor = clearSky.nightDayFogColor.Evaluate(hour / 24) * distance + stormSky.nightDayFogColor.Evaluate(hour / 24) * (1 - distance);
		RenderSettings.fogEndDistance = clearSky.fogDistance * distance + stormSky.fogDistance * (1 - distance);


	}

	public Color GetClearSkyCloudsColor(float hour)
	{
		return clearSky.cloudsColor.Evaluate(hour / 24);
	}

	public Color GetStormSkyCloudsColor(float hour)
	{
		return stormSky.cloudsColor.Evaluate(hour / 24);
	}

}
