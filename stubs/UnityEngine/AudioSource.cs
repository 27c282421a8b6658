// Stand-in for the Unity engine (UnityEngine.AudioSource): plays silently. While playing, `time`
// advances by deltaTime * pitch each frame (on Engine.Ticked) when the object is active; a clip with a
// known length ends the playback (or wraps when looping).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> playing = new List<AudioSource>();

        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public float pitch { get; set; } = 1f;
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public bool playOnAwake { get; set; } = true;

        private bool m_Playing;
        private bool m_Paused;

        static AudioSource()
        {
            Engine.Ticked += Tick;
            Engine.Resetting += () => playing.Clear();
        }

        // Playback position in seconds; can be set to seek
        public float time { get; set; }

        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        // Restarts from 0 when already playing; otherwise starts at `time` (a seek made before Play holds)
        public void Play()
        {
            if (isPlaying)
            {
                time = 0f;
            }
            m_Playing = true;
            m_Paused = false;
            if (!playing.Contains(this))
            {
                playing.Add(this);
            }
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            time = 0f;
            playing.Remove(this);
        }

        public void Pause()
        {
            m_Paused = true;
        }

        static void Tick(float deltaTime)
        {
            foreach (AudioSource source in playing.ToArray())
            {
                if (source == null)
                {
                    playing.Remove(source);
                    continue;
                }
                if (!source.isPlaying || !source.enabled || !source.gameObject.activeInHierarchy)
                {
                    continue;
                }
                source.time += deltaTime * source.pitch;
                float length = source.clip != null ? source.clip.length : 0f;
                if (length > 0f && source.time >= length)
                {
                    if (source.loop)
                    {
                        source.time %= length;
                    }
                    else
                    {
                        source.Stop();
                    }
                }
            }
        }
    }
}
