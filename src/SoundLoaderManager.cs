/*
 * Plays music and effects on AudioSources that it adds to its own GameObject, taking each clip
 * from GameManager.Instance.AllGameSounds.soundStructure by its SoundNames value.
 * InitializeSoundManager must run first, because it creates the single looping source that
 * AddLoopSound and FadeOutLoop use. An effect reuses any pooled source that has stopped, and a new
 * source is added only when all are busy. SetSoundVolume changes one shared volume on every
 * existing source, and each sound gets that volume when it starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds on audio sources kept on the GameManager: one looping music source, a pool of effect
/// sources and the special sounds other scripts own. Clips come from AllSounds by SoundNames number.
/// </summary>
public class SoundLoaderManager : MonoBehaviour
{
    AudioSource loopSource;
    List<AudioSource> fxSources = new List<AudioSource>();
    float soundVolume = 1f;
    float fadeTime = 1f;

    public void InitializeSoundManager(float volume)
    {
        loopSource = gameObject.AddComponent<AudioSource>();
        loopSource.loop = true;
        loopSource.playOnAwake = false;
        SetSoundVolume(volume);
    }

    AudioClip GetClip(SoundNames soundName)
    {
        // The SoundNames value is used as an index into soundStructure, so the enum order must
        // match that list, and a value past its end throws.
        return GameManager.Instance.AllGameSounds.soundStructure[(int)soundName].soundNameAudioClip;
    }

    AudioSource FreeFxSource()
    {
        // Sources destroyed elsewhere are dropped first, so Find never reads isPlaying on a
        // destroyed component.
        fxSources.RemoveAll(source => source == null);
        AudioSource free = fxSources.Find(source => !source.isPlaying);
        if (free == null)
        {
            free = gameObject.AddComponent<AudioSource>();
            free.playOnAwake = false;
            fxSources.Add(free);
        }
        return free;
    }

    public void AddFxSound(SoundNames soundName, bool loop = false)
    {
        AddFxSound(GetClip(soundName), loop);
    }

    public void AddFxSound(AudioClip clip, bool loop = false)
    {
        AudioSource source = FreeFxSource();
        source.clip = clip;
        source.loop = loop;
        source.volume = soundVolume;
        source.Play();
    }

    public float AddFxSoundAndReturnLength(SoundNames soundName)
    {
        AddFxSound(soundName);
        return GetClip(soundName).length;
    }

    public void StopFxSounds()
    {
        foreach (AudioSource source in fxSources)
        {
            if (source != null)
            {
                source.Stop();
            }
        }
    }

    public void AddLoopSound(SoundNames soundName, bool fadeIn = false, bool restart = false)
    {
        AudioClip clip = GetClip(soundName);
        // Asking for the clip that is already playing does nothing unless restart is set, so
        // repeated calls don't restart the music.
        if (loopSource.clip == clip && loopSource.isPlaying && !restart)
        {
            return;
        }
        // Stops any running fade, so an old fade cannot keep writing the volume of the new clip.
        StopAllCoroutines();
        loopSource.clip = clip;
        loopSource.volume = fadeIn ? 0f : soundVolume;
        loopSource.Play();
        if (fadeIn)
        {
            StartCoroutine(FadeLoop(soundVolume, false));
        }
    }

    public void FadeOutLoop()
    {
        StopAllCoroutines();
        StartCoroutine(FadeLoop(0f, true));
    }

    IEnumerator FadeLoop(float target, bool stopAtEnd)
    {
        float start = loopSource.volume;
        // Unscaled time keeps fades running while Time.timeScale is 0. With fadeTime 1 and a start
        // of 0.8 fading to 0, the volume is Lerp(0.8, 0, 0.5) = 0.4 halfway through.
        for (float time = 0f; time < fadeTime; time += Time.unscaledDeltaTime)
        {
            loopSource.volume = Mathf.Lerp(start, target, time / fadeTime);
            yield return null;
        }
        loopSource.volume = target;
        if (stopAtEnd)
        {
            loopSource.Stop();
        }
    }

    public void AddSpecialSound(SpecialSounds sound, bool loop)
    {
        if (!sound.isInitialized)
        {
            sound.SetAudiosource(gameObject.AddComponent<AudioSource>());
        }
        sound.SetClip(sound.audioClip, loop);
        sound.audioSource.volume = soundVolume;
    }

    public float GetFxVolume()
    {
        return soundVolume;
    }

    public void SetSoundVolume(float volume)
    {
        soundVolume = volume;
        if (loopSource != null)
        {
            loopSource.volume = volume;
        }
        foreach (AudioSource source in fxSources)
        {
            if (source != null)
            {
                source.volume = volume;
            }
        }
    }
}
