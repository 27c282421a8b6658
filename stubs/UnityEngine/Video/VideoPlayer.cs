// Stand-in for the Unity engine (UnityEngine.Video): no video decodes. Prepare() makes the player
// prepared at the next Engine.Ticked; Play() plays until Stop() (the length of a video is unknown).
using System;

namespace UnityEngine.Video
{
    public enum VideoSource
    {
        Url = 1
    }

    public enum VideoAudioOutputMode
    {
        AudioSource = 1,
        Direct = 2
    }

    public class VideoPlayer : Behaviour
    {
        [field: SerializeField] public VideoSource source { get; set; }
        [field: SerializeField] public string url { get; set; }
        [field: SerializeField] public bool isLooping { get; set; }
        [field: SerializeField] public bool playOnAwake { get; set; } = true;
        [field: SerializeField] public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.Direct;

        private bool m_Prepared;
        private bool m_Playing;
        private Texture m_Texture;

        public bool isPrepared { get { return m_Prepared; } }
        public bool isPlaying { get { return m_Playing; } }

        // A blank texture while prepared
        public Texture texture { get { return m_Prepared ? m_Texture : null; } }

        public void Prepare()
        {
            if (m_Prepared)
            {
                return;
            }
            Action<float> onTick = null;
            onTick = deltaTime =>
            {
                Engine.Ticked -= onTick;
                m_Prepared = true;
                m_Texture = new Texture();
            };
            Engine.Ticked += onTick;
        }

        public void Play()
        {
            m_Prepared = true;
            if (m_Texture == null)
            {
                m_Texture = new Texture();
            }
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Prepared = false;
        }

        /// <summary>
        /// Audio is ignored in this stub: both track calls have empty bodies, whereas Unity enables
        /// the track or routes it to the given AudioSource.
        /// </summary>
        public void EnableAudioTrack(ushort trackIndex, bool enabled)
        {
        }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
        }
    }
}
