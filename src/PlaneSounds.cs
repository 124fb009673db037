/*
 * Drives engine audio from an app rotation value through two SpecialSounds registered with the
 * shared SoundLoaderManager: a start source that plays the start and stop clips, and a looping
 * source. Initialize must run first, and until it does, EngineLoopSound returns at once. Each
 * EngineLoopSound call sets the loop's volume and pitch from the rotation and moves
 * currentSoundType through StopEngine, StartEngine and LoopEngine, loading the start or stop clip
 * when the state changes. Tire and landing-gear clips are sent to the loader as one-off effects.
 */
using UnityEngine;

public class PlaneSounds : MonoBehaviour
{
    #region variables
    private SoundLoaderManager soundLoader;

    [SerializeField]
    private PlaneSoundsProperties soundProperties;

    [SerializeField]
    private AudioSource engineLoopAudioSource;
    [SerializeField]
    private AudioSource engineStartAudioSource;

    private SpecialSounds engineLoopSpecialSound;
    private SpecialSounds engineStartSpecialSound;

    private float startStopEngineValue; // the value that marks the change between stop and start engine sounds
    private float minRPM = 1000f;
    private float maxRPM = 5000f;
    private float maxEngineValue; // the maximum ref the app rotation can get (min + max RPM)

    /*startStopEngineValue depends on the plane engine power. App rotation value between minRPM and startStopEngineValue makes the stop engine sound.
     * between startStopEngineValue and maxEngineValue is middle and high power start engine
     */

    private float minPitch = 1f;
    private float maxPitch = 1f;

    private bool initialized;

    /// <summary>
    /// StopEngine until the engine starts, StartEngine while the loop fades in, LoopEngine once
    /// rotation reaches startStopEngineValue, and StopEngine again when it drops below that value.
    /// </summary>
    private SoundType currentSoundType;
    private SoundPosition currentSoundPosition;
    #endregion

    #region properties
    /// <summary>
    /// Fetched from GameManager.Instance on first use, then cached.
    /// </summary>
    public SoundLoaderManager SoundLoader
    {
        get
        {
            if (soundLoader == null)
                soundLoader = GameManager.Instance.SoundLoader;
            return soundLoader;
        }
    }
    #endregion

    #region methods
    public void Initialize(float _minRPM, float _maxRPM)
    {
        currentSoundType = SoundType.StopEngine;
        currentSoundPosition = SoundPosition.Exterior;

        minRPM = _minRPM;
        maxRPM = _maxRPM;

        // Example: Initialize(1000, 5000) gives a threshold of 1000 and a pitch reference of 6000.
        startStopEngineValue = minRPM;
        maxEngineValue = minRPM + maxRPM;

        SoundCategory _soundCategory = soundProperties.GetSoundCategory(SoundType.StartEngine);

        engineStartSpecialSound = new SpecialSounds(_soundCategory.audioClip, engineStartAudioSource);
        SoundLoader.AddSpecialSound(engineStartSpecialSound, false);

        engineStartSpecialSound.SetVolume(0f);
        engineStartSpecialSound.StopSound();

        _soundCategory = soundProperties.GetSoundCategory(SoundType.LoopEngine);

        engineLoopSpecialSound = new SpecialSounds(_soundCategory.audioClip, engineLoopAudioSource);
        SoundLoader.AddSpecialSound(engineLoopSpecialSound, true);

        engineLoopSpecialSound.SetVolume(0f);
        engineLoopSpecialSound.StopSound();

        // The pitch range comes from the LoopEngine category, not the start category.
        minPitch = _soundCategory.minPitch;
        maxPitch = _soundCategory.maxPitch;

        initialized = true;
    }

    public void ChangeSoundPosition(SoundPosition soundPos)
    {
        // Asking for the current position again returns early, so the loop clip changes only on an
        // actual switch.
        if (currentSoundPosition != soundPos)
        {
            currentSoundPosition = soundPos;
        }
        else
        {
            return;
        }

        if (soundPos == SoundPosition.Exterior)
        {
            ChangeLoopAudioClip(SoundType.LoopEngine);
        }
        else
        {
            ChangeLoopAudioClip(SoundType.InteriorEngine);
        }
    }

    public void ChangeLoopAudioClip(SoundType soundType)
    {
        SoundCategory _soundCategory = soundProperties.GetSoundCategory(soundType);
        engineLoopSpecialSound.SetClip(_soundCategory.audioClip, true);
    }

    /// <summary>
    /// Records the new state and loads its clip into the start source at full volume; the start
    /// clip and the stop clip both go through this method.
    /// </summary>
    private void ChangeAudioClip(SoundType soundType)
    {
        currentSoundType = soundType;

        SoundCategory _soundCategory = soundProperties.GetSoundCategory(currentSoundType);

        engineStartSpecialSound.SetClip(_soundCategory.audioClip, false);
        engineStartSpecialSound.SetVolume(1f);

        ChangeSoundPosition(currentSoundPosition);
    }

    public void EngineLoopSound(bool engineOn, float appRotation)
    {
        if (!initialized)
            return;

        // The engine is switched on while stopped and rotation is under 10, so the start clip is
        // loaded before the loop fades in.
        if (currentSoundType == SoundType.StopEngine && engineOn && appRotation < 10f)
        {
            ChangeAudioClip(SoundType.StartEngine);
        }

        if (appRotation < 10f)
        {
            engineLoopSpecialSound.SetVolume(0f);
        }
        else
            if (!engineLoopSpecialSound.IsPlaying())
        {
            currentSoundType = SoundType.StartEngine;
            engineLoopSpecialSound.PlaySound();
        }


        // Volume ramps linearly from 0 at rotation 10 to 1 at startStopEngineValue; with a
        // threshold of 1000, rotation 505 gives 495/990 = 0.5, and any rotation below 10 clamps to
        // 0.
        engineLoopSpecialSound.SetVolume(Mathf.Clamp01((appRotation - 10) * (1 / (startStopEngineValue - 10))));

        // Pitch is not clamped: with pitches 0.8 to 1.6 and maxEngineValue 6000, rotation 3000
        // gives 1.2, and rotation above 6000 goes past maxPitch.
        engineLoopSpecialSound.SetPitch(minPitch + ((maxPitch - minPitch )* (appRotation / maxEngineValue)));

        // Reaching the threshold completes the start; dropping under it while looping loads the
        // stop clip and sets StopEngine.
        if (appRotation >= startStopEngineValue && currentSoundType == SoundType.StartEngine)
        {
            currentSoundType = SoundType.LoopEngine;
        }
        else
        if (appRotation < startStopEngineValue && currentSoundType == SoundType.LoopEngine)
        {
            ChangeAudioClip(SoundType.StopEngine);
        }
    }

    public void TireSound()
    {
        // The int overload of Random.Range excludes its upper bound, so every clip can be picked;
        // the array needs at least one entry.
        SoundLoader.AddFxSound(soundProperties.tireSound[Random.Range(0, soundProperties.tireSound.Length)], false);
    }

    public void LandingGearSound()
    {
        SoundLoader.AddFxSound(soundProperties.landingGearSound, false);
    }

    #region pause
    /// <summary>
    /// Requires Initialize to have created both SpecialSounds first.
    /// </summary>
    public void PauseSounds()
    {
        engineStartSpecialSound.PauseSound();
        engineLoopSpecialSound.PauseSound();
    }

    internal void ResumeSounds()
    {
        engineStartSpecialSound.ResumeSound();
        engineLoopSpecialSound.ResumeSound();
    }
    #endregion
    #endregion
}
