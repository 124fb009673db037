/*
 * Runs a daily fog cycle by changing the particle caps of two particle systems. Start records the
 * configured caps as full strength and zeros them. A coroutine then waits for the game time
 * manager and steps a four-state machine, each step firing when the game hour falls in a half-hour
 * window starting at hourToDoSomething. FogParticle ramps the caps toward a target for fading in
 * and out.
 */
using System.Collections;
using UnityEngine;

public class FogCircle : MonoBehaviour
{
	private enum FogState
	{
		None,
		Appear,
		Full,
		Disappear
	}

	[SerializeField]
	private ParticleSystem primaryParticleSystem;

	[SerializeField]
	private ParticleSystem secondaryParticleSystem;

	/// <summary>
	/// Writes through these modules change the particle systems themselves.
	/// </summary>
	private ParticleSystem.MainModule mainPrimaryParticleSystem;
	private ParticleSystem.MainModule mainSecondaryParticleSystem;

	private GameTimeManager gameTimeManager;

	private FogState fogState;

	private float hourToDoSomething;

	int maxPrimary;
	int maxSecondary;




	// Start is called before the first frame update
	void Start()
	{
		mainPrimaryParticleSystem = primaryParticleSystem.main;
		mainSecondaryParticleSystem = secondaryParticleSystem.main;

		maxPrimary = mainPrimaryParticleSystem.maxParticles;
		maxSecondary = mainSecondaryParticleSystem.maxParticles;

		mainPrimaryParticleSystem.maxParticles = 0;
		mainSecondaryParticleSystem.maxParticles = 0;

		StartCoroutine(FogCorutine());
	}

	IEnumerator FogCorutine()
	{
		while (gameTimeManager == null)
		{
			gameTimeManager = LevelManager.Instance.gameTimeManager;

			yield return null;
		}


		// The start is a whole hour from 0 to 23 and the first duration is 7 to 14 hours, because
		// integer Random.Range excludes its maximum.
		int startFogHour = Random.Range(0, 24);
		int durationFogHour = Random.Range(7, 15);

		hourToDoSomething = startFogHour;

		fogState = FogState.None;

		mainPrimaryParticleSystem.maxParticles = 0;
		mainSecondaryParticleSystem.maxParticles = 0;

		Debug.Log(startFogHour + "    " + durationFogHour + "            " + gameTimeManager.GetHourOfDay());



		while (true)
		{

			// Keeps the target inside one day: with start 22 and duration 10, the Full step
			// targets 23 + 10 = 33, which wraps to hour 9.
			if (hourToDoSomething >= 24)
			{
				hourToDoSomething = hourToDoSomething % 24;
			}

			// If game time jumps past the half-hour window, the step waits for the same window on
			// the next day.
			if (gameTimeManager.GetHourOfDay() >= hourToDoSomething && gameTimeManager.GetHourOfDay() < hourToDoSomething + 0.5f)
			{

				//Active fog with smoothstep
				if (fogState == FogState.None)
				{
					StartCoroutine(FogParticle(maxPrimary, maxSecondary));

					fogState = FogState.Appear;
					hourToDoSomething++;
					Debug.Log("START PARTICLE   " + gameTimeManager.GetHourOfDay());

				}
				//Active fog with everything at full
				else if (fogState == FogState.Appear)
				{
					fogState = FogState.Full;
					hourToDoSomething += durationFogHour;

					mainPrimaryParticleSystem.maxParticles = maxPrimary;
					mainSecondaryParticleSystem.maxParticles = maxSecondary;

					Debug.Log("FULL PARTICLE   " + gameTimeManager.GetHourOfDay());
				}
				//disable fog with smoothstep
				else if (fogState == FogState.Full)
				{
					StartCoroutine(FogParticle(0, 0));

					fogState = FogState.Disappear;
					hourToDoSomething++;
					Debug.Log("END PARTICLE   " + gameTimeManager.GetHourOfDay());

				}
				//start again
				else if (fogState == FogState.Disappear)
				{

					fogState = FogState.None;

					startFogHour = Random.Range(0, 24);
					// Later cycles use shorter durations of 3 to 6 hours.
					durationFogHour = Random.Range(3, 7);

					hourToDoSomething = startFogHour;

					fogState = FogState.None;

					mainPrimaryParticleSystem.maxParticles = 0;
					mainSecondaryParticleSystem.maxParticles = 0;


					Debug.Log("START AGAIN   " + startFogHour + "    " + durationFogHour + "            " + gameTimeManager.GetHourOfDay());

				}

			}

			yield return null;
		}
	}


	IEnumerator FogParticle(float targetPrimary, float targetSecondary)
	{
		float maxPrimaryParticle = mainPrimaryParticleSystem.maxParticles;
		float maxSecondaryParticle = mainSecondaryParticleSystem.maxParticles;


		while (mainPrimaryParticleSystem.maxParticles != targetPrimary || mainSecondaryParticleSystem.maxParticles != targetSecondary)
		{
			// Each step moves by max/3600 times the game delta, so a full fade needs deltas
			// summing to 3600; the int cast truncates, and the loop ends once both caps equal
			// their targets.
			maxPrimaryParticle = Mathf.MoveTowards(maxPrimaryParticle, targetPrimary, maxPrimary / (1f * 60 * 60) * gameTimeManager.GetDeltaTime());
			maxSecondaryParticle = Mathf.MoveTowards(maxSecondaryParticle, targetSecondary, maxSecondary / (1f * 60 * 60) * gameTimeManager.GetDeltaTime());

			mainPrimaryParticleSystem.maxParticles = (int)maxPrimaryParticle;
			mainSecondaryParticleSystem.maxParticles = (int)maxSecondaryParticle;

			yield return null;
		}

	}


}
