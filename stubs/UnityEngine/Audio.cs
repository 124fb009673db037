// Stand-in for Unity's audio: clips are blank, sources keep their state only (playing, volume, loop...).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float level = 1f;
        /// <summary>Between 0 and 1, as Unity keeps it.</summary>
        public float volume { get { return level; } set { level = System.Math.Max(0f, System.Math.Min(1f, value)); } }
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float time;
        bool playing, paused;
        float startedAt;
        /// <summary>A clip that does not loop stops after its length, as it would when heard.</summary>
        public bool isPlaying { get { return playing && (loop || Time.time - startedAt < clip.length / Mathf.Max(pitch, 0.01f)); } }
        public void Play() { playing = clip != null; paused = false; startedAt = Time.time; time = 0f; }
        public void PlayOneShot(AudioClip c) { }
        public void Stop() { playing = paused = false; }
        /// <summary>Only a playing source pauses, and only a paused one resumes.</summary>
        public void Pause() { paused = paused || playing; playing = false; }
        public void UnPause() { playing = paused; paused = false; }
    }
}
