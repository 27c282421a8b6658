// Stand-in for the Unity engine (UnityEngine.UI.Image): holds sprite and fill amount (clamped to [0, 1]).
using System;

namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        [SerializeField] private float m_FillAmount = 1f;
        [field: SerializeField] public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }
}
