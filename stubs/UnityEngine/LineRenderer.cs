// Stand-in for the Unity engine (UnityEngine.LineRenderer): stores the line's points and widths.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        [SerializeField] private List<Vector3> m_Positions = new List<Vector3>();

        [field: SerializeField] public float startWidth { get; set; } = 1f;
        [field: SerializeField] public float endWidth { get; set; } = 1f;

        // Growing keeps the old points and adds zero points; shrinking drops the tail
        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                value = Math.Max(0, value);
                if (value < m_Positions.Count)
                {
                    m_Positions.RemoveRange(value, m_Positions.Count - value);
                }
                while (m_Positions.Count < value)
                {
                    m_Positions.Add(Vector3.zero);
                }
            }
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }

        // Copies min(positionCount, positions.Length) points; returns how many
        public int GetPositions(Vector3[] positions)
        {
            int n = Math.Min(m_Positions.Count, positions.Length);
            for (int i = 0; i < n; i++)
            {
                positions[i] = m_Positions[i];
            }
            return n;
        }

        // Sets the first min(positionCount, positions.Length) points; positionCount is not changed
        public void SetPositions(Vector3[] positions)
        {
            int n = Math.Min(m_Positions.Count, positions.Length);
            for (int i = 0; i < n; i++)
            {
                m_Positions[i] = positions[i];
            }
        }
    }
}
