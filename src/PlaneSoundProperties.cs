/*
 * ScriptableObject asset that holds engine sound categories, each with a clip and a pitch range,
 * plus the landing-gear clip and the tire clips.
 */
using System;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "PlaneSound", menuName = "Properties/PlaneSound", order = 1)]
public class PlaneSoundsProperties : ScriptableObject
{
    public SoundCategory[] soundCategory;
    public AudioClip landingGearSound;
    public AudioClip[] tireSound;

    public SoundCategory GetSoundCategory(SoundType _type)
    {
        // First throws InvalidOperationException when no category has the requested type; if types
        // repeat, the earliest entry wins.
        return soundCategory.First(cond => cond.type == _type);
    }
}

[Serializable]
public class SoundCategory
{
    public SoundType type;
    public AudioClip audioClip;
    public float minPitch = .8f;
    public float maxPitch = .8f;
}
