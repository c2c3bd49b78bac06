// Stand-in for Unity's audio module (AudioSource, AudioClip, AudioListener, AudioMixer): no sound,
// only the state, with playback timed on Time.unscaledTime (audio runs in real time, unaffected by timeScale).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts one second here unless the stub sets it otherwise; in Unity the length
        /// comes from the clip's audio data.
        /// </summary>
        public float length { get; internal set; } = 1f;
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }

        public static float volume { get; set; } = 1f;

        internal static void ResetState()
        {
            pause = false;
            volume = 1f;
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip _clip;
        [SerializeField] private float _volume = 1f;
        [SerializeField] private float _pitch = 1f;
        [SerializeField] private bool _loop;
        [SerializeField] private bool _playOnAwake = true;
        [SerializeField] private bool _ignoreListenerPause;
        [SerializeField] private bool _ignoreListenerVolume;
        [SerializeField] private Audio.AudioMixerGroup _outputAudioMixerGroup;

        // Play on awake: the engine plays the source on the first frame it is alive (a scene's or a copy's).
        internal bool awakePlayed;
        private bool playing;
        private float playEndTime;
        private float oneShotEndTime;
        private bool paused;
        private float pausedAt;

        public AudioClip clip
        {
            get { return _clip; }
            set { _clip = value; }
        }

        public float volume
        {
            get { return _volume; }
            set { _volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return _pitch; }
            set { _pitch = value; }
        }

        public bool loop
        {
            get { return _loop; }
            set { _loop = value; }
        }

        public bool playOnAwake
        {
            get { return _playOnAwake; }
            set { _playOnAwake = value; }
        }

        public bool ignoreListenerPause
        {
            get { return _ignoreListenerPause; }
            set { _ignoreListenerPause = value; }
        }

        public bool ignoreListenerVolume
        {
            get { return _ignoreListenerVolume; }
            set { _ignoreListenerVolume = value; }
        }

        public Audio.AudioMixerGroup outputAudioMixerGroup
        {
            get { return _outputAudioMixerGroup; }
            set { _outputAudioMixerGroup = value; }
        }

        public bool isPlaying
        {
            get
            {
                if (paused)
                {
                    return false;
                }
                float now = Time.unscaledTime;
                return (playing && (_loop || now < playEndTime)) || now < oneShotEndTime;
            }
        }

        public void Play()
        {
            paused = false;
            playing = _clip != null;
            if (playing)
            {
                // End times ignore pitch, unlike Unity, where a pitch of 2 plays the clip through
                // in half its length.
                playEndTime = Time.unscaledTime + _clip.length;
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                return;
            }
            oneShotEndTime = Mathf.Max(oneShotEndTime, Time.unscaledTime + clip.length);
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            oneShotEndTime = 0f;
        }

        public void Pause()
        {
            if (!paused)
            {
                paused = true;
                pausedAt = Time.unscaledTime;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                float pausedFor = Time.unscaledTime - pausedAt;
                playEndTime += pausedFor;
                oneShotEndTime += pausedFor;
                paused = false;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>
        /// Any name is accepted and true returned, unlike Unity, which returns false when the mixer
        /// exposes no such parameter.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            floats[name] = value;
            return true;
        }

        /// <summary>
        /// Reports only values set through this stub and gives false before that; Unity reads the
        /// mixer's exposed parameter.
        /// </summary>
        public bool GetFloat(string name, out float value)
        {
            return floats.TryGetValue(name, out value);
        }
    }
}
