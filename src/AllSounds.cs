/*
 * Looks up a sound's name string by using a SoundNames value's integer as an index into the
 * serialized soundStructure list, so the list's entries must follow the enum's order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AllSounds : MonoBehaviour {
    [HideInInspector]
    public List<SoundsStructure> soundStructure;

    public string GetSoundName(SoundNames soundName) {
        try {
            // An empty entry is logged but still returned; an index outside the list throws and
            // reaches the catch, which logs and returns null.
            if (string.IsNullOrEmpty(soundStructure[(int)soundName].soundNameString)) {
                Debug.LogError("Please assign sound for " + soundName);
            }
            return soundStructure[(int)soundName].soundNameString;
        } catch {
            Debug.LogError("NU GASESC SUNETU IN LISTA");
            return null;
        }
    }
}

[Serializable]
public class SoundsStructure
{
    public string soundName;
    public string soundNameString;
    public AudioClip soundNameAudioClip;
}
