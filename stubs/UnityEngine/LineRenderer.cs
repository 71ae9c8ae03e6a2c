// Stands in for the engine's UnityEngine.LineRenderer: holds the points and widths of a line; draws nothing.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Points and widths are only stored; resizing keeps earlier points, and negative counts become
    /// zero.
    /// </summary>
    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, Math.Max(0, value)); }
        }

        public void SetVertexCount(int count) => positionCount = count;

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public Vector3 GetPosition(int index) => positions[index];
    }
}
