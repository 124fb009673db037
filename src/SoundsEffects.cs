/*
 * Manages looping effect sounds keyed by SoundEffectType, with volume fades. Start builds one
 * SpecialSounds per inspector clip, registers it with the sound loader and leaves it silent and
 * stopped. PlaySound starts a clip and queues a fade up to the target volume. StopSound replaces
 * any queued fade for that clip with a fade to zero. Update steps every queued fade and stops a
 * clip once it reaches silence. No method may be called before Start has created the lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SoundsEffects : Singleton<SoundsEffects>
{
    private SoundLoaderManager soundLoader;
    public SoundLoaderManager SoundLoader
    {
        get
        {
            if (soundLoader == null)
            {
                soundLoader = Singleton<GameManager>.Instance.SoundLoader;
            }
            return soundLoader;
        }
    }
    /// <summary>
    /// Inspector pairing of an effect type with its clip.
    /// </summary>
    [System.Serializable]
    public struct SoundEffectClips
    {
        public SoundEffectType effectType;
        public AudioClip audioClip;
    }

    [SerializeField]
    private List<SoundEffectClips> soundsEffect;
    private List<SoundEffectProperties> soundEffectProperties;
    /// <summary>
    /// Pending fades, each holding a target volume and the sound moving toward it.
    /// </summary>
    private List<SoundFadeEffects> soundFadeEffects;

    [System.Serializable]
    public class SoundEffectProperties
    {
        public SoundEffectType effectType;
        public SpecialSounds sound;

        public SoundEffectProperties(SoundEffectType _type, SpecialSounds _sound)
        {
            effectType = _type;
            sound = _sound;
        }
    }

    [System.Serializable]
    public class SoundFadeEffects
    {
        public float volume;
        public SoundEffectProperties sound;

        public SoundFadeEffects(float _vol, SoundEffectProperties _sound)
        {
            volume = _vol;
            sound = _sound;
        }
    }

    void Start()
    {
        CreateSpecialSounds();
        soundFadeEffects = new List<SoundFadeEffects>();
    }
    void CreateSpecialSounds()
    {
        soundEffectProperties = new List<SoundEffectProperties>();

        for (int i = 0; i < soundsEffect.Count; i++)
        {
            SpecialSounds newSound = new SpecialSounds(soundsEffect[i].audioClip, null);

            SoundLoader.AddSpecialSound(newSound, true);
            newSound.SetVolume(0);
            newSound.StopSound();
            soundEffectProperties.Add(new SoundEffectProperties(soundsEffect[i].effectType, newSound));
        }
    }
    public void PauseAllSounds()
    {
        for (int i = 0; i < soundEffectProperties.Count; i++)
        {
            soundEffectProperties[i].sound.PauseSound();
        }
    }
    internal void ResumeAllSounds()
    {
        for (int i = 0; i < soundEffectProperties.Count; i++)
        {
            soundEffectProperties[i].sound.ResumeSound();
        }
    }
    public void PlaySound(SoundEffectType type, float volume = 1f)
    {
        // The lookup takes the first entry with the given type, so a duplicate type in the
        // inspector list is never reached.
        var snd = soundEffectProperties.FirstOrDefault(cond => cond.effectType == type);
        // A clip that is already playing is not restarted and gets no new fade.
        if (snd != null && !snd.sound.IsPlaying())
        {
            var sndFade = new SoundFadeEffects(volume, snd);

            snd.sound.PlaySound();
            soundFadeEffects.Add(sndFade);
        }
    }
    public void StopSound(SoundEffectType type)
    {
        var snd = soundEffectProperties.FirstOrDefault(cond => cond.effectType == type);

        if (snd != null && snd.sound.IsPlaying())
        {
            var sndFade = new SoundFadeEffects(0, snd);
            // Dropping the old entry keeps a pending fade-in from pulling the volume back up
            // against this fade-out.
            soundFadeEffects.RemoveAll(cond => cond.sound == snd);

            soundFadeEffects.Add(sndFade);
        }

    }
    /// <summary>
    /// Silences and stops the clip at once, without a fade.
    /// </summary>
    public void StopSoundInstant(SoundEffectType type)
    {
        var snd = soundEffectProperties.FirstOrDefault(cond => cond.effectType == type);

        if (snd != null && snd.sound.IsPlaying())
        {
            snd.sound.SetVolume(0);
            snd.sound.StopSound();
        }
    }

    void Update()
    {
        if (soundFadeEffects.Count < 1)
            return;

        // Iterates backward so that RemoveAt does not skip the next entry.
        for (int i = soundFadeEffects.Count - 1; i >= 0; i--)
        {
            var vol = soundFadeEffects[i].sound.sound.GetVolume();

            // Volume moves 0.5 per second, so a fade from 0 to 1 takes two seconds. MoveTowards
            // lands exactly on the target, which lets the equality checks below succeed.
            vol = Mathf.MoveTowards(vol, soundFadeEffects[i].volume, Time.deltaTime / 2);
            soundFadeEffects[i].sound.sound.SetVolume(vol);

            // Reaching silence on a fade-out stops playback, and the next check then removes the
            // entry.
            if (soundFadeEffects[i].volume == 0 && vol == 0)
            {
                soundFadeEffects[i].sound.sound.StopSound();
            }
            if (soundFadeEffects[i].volume == vol)
            {
                soundFadeEffects.RemoveAt(i);
            }
        }
    }
}
