// Stand-in for the Unity engine (UnityEngine.UI.ScrollRect): no dragging or layout; holds its parts and values.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Setting verticalNormalizedPosition only stores the value here, whereas Unity's ScrollRect
    /// moves content to match.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        [field: SerializeField] public RectTransform content { get; set; }
        [field: SerializeField] public RectTransform viewport { get; set; }
        public Vector2 velocity { get; set; }
        public float verticalNormalizedPosition { get; set; }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }
    }
}
