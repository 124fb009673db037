/*
 * Wraps one clip and an optional audio source for sound effects. The source can come through the
 * constructor or later through SetAudiosource, and every playback, pitch and volume call goes
 * straight to it, so isInitialized tells whether those calls have a source to act on.
 */
using UnityEngine;

public class SpecialSounds
{
    public AudioClip audioClip;
    public AudioSource audioSource;
    float volume;

    public SpecialSounds(AudioClip _audioClip, AudioSource _audioSource = null)
    {
        audioClip = _audioClip;
        audioSource = _audioSource;
    }

    public bool isInitialized
    {
        get
        {
            if(audioSource != null)
            {
                return true;
            }
            return false;
        }
    }

    public void SetAudiosource(AudioSource _audioSource)
    {
        audioSource = _audioSource;
    }

    public void SetClip(AudioClip audioClip, bool loop)
    {
        // Replaces the clip and starts it at once, so this call also begins the new sound.
        audioSource.clip = audioClip;
        audioSource.loop = loop;
        audioSource.playOnAwake = false;
        audioSource.Play();
    }

    public void SetPitch(float pitch)
    {
        audioSource.pitch = pitch;
    }

    public float GetPitch()
    {
        return audioSource.pitch;
    }


    public void SetVolume(float volume)
    {
        // Scales the requested volume by the effects volume: 0.5 with an effects volume of 0.8
        // sets 0.4, and GetVolume returns the requested 0.5.
        this.volume = volume;
        audioSource.volume = volume * GameManager.Instance.SoundLoader.GetFxVolume();
    }

    public float GetVolume()
    {
        return volume;
    }

    public bool IsPlaying()
    {
        return audioSource.isPlaying;
    }

    public void PlaySound()
    {
        audioSource.Play();
    }

    public void StopSound()
    {
        audioSource.Stop();
    }

    public void PauseSound()
    {
        try
        {
            audioSource.Pause();
        }
        catch
        {

        }
    }

    internal void ResumeSound()
    {
        audioSource.UnPause();
    }
}
