/*
 * Lets animation events queue a sound effect through the game manager's sound loader.
 */
using UnityEngine;

public class AnimationSound : MonoBehaviour
{

	public void PlaySound(SoundNames sound)
	{
		GameManager.Instance.SoundLoader.AddFxSound(sound);
	}
}
