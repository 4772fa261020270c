// Stand-ins for AudioSource and AudioMixer: a source plays its clip on the simulated clock (no sound
// is made); a mixer keeps the values set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        float startedAt = -1f;
        public int timesPlayed;

        public bool isPlaying
        {
            get
            {
                if (startedAt < 0f || !isActiveAndEnabled) return false;
                if (loop) return true;
                float length = clip != null ? clip.length : 0f;
                return Time.unscaledTime - startedAt < length / System.Math.Max(System.Math.Abs(pitch), 0.01f);
            }
        }
        public float time { get { return startedAt < 0 ? 0 : Time.unscaledTime - startedAt; } }
        public void Play() { startedAt = Time.unscaledTime; timesPlayed++; }
        public void Stop() { startedAt = -1f; }
        /// <summary>
        /// Pause clears the start time just as Stop does, so time drops to 0, whereas Unity keeps a
        /// paused source's playback position.
        /// </summary>
        public void Pause() { startedAt = -1f; }
        public void PlayOneShot(AudioClip c) { timesPlayed++; }
        internal override void EngineEnable() { if (playOnAwake) Play(); }
        internal override void EngineDisable() { startedAt = -1f; }
    }

    public class AudioListener : Behaviour { public static float volume = 1f; }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { public AudioMixer audioMixer; }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
