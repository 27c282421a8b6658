// Stand-in for the Unity engine (UnityEngine.ParticleSystem): no particles; keeps the start colour.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);

        // Like Unity's module: a handle whose setters write to the particle system
        public MainModule main { get { return new MainModule(this); } }

        /// <summary>
        /// Play, Stop and Clear do nothing here, while Unity emits, stops and removes particles;
        /// only the start colour is kept.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void Clear(bool withChildren = true)
        {
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_ParticleSystem;

            internal MainModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            public MinMaxGradient startColor
            {
                get { return m_ParticleSystem.m_StartColor; }
                set { m_ParticleSystem.m_StartColor = value; }
            }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            [SerializeField] private Color m_ColorMin;
            [SerializeField] private Color m_ColorMax;

            public MinMaxGradient(Color color)
            {
                m_ColorMin = color;
                m_ColorMax = color;
            }

            public MinMaxGradient(Color min, Color max)
            {
                m_ColorMin = min;
                m_ColorMax = max;
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }
    }
}
