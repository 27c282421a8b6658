// Stand-in for the Unity engine (UnityEngine.UI.Text): holds the label's text (null is stored as "").
using System;

namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
