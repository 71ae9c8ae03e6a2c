/*
 * Plain data holder for a distance, a found flag and a point.
 */
using UnityEngine;

namespace GaiaDrawingEnginee
{
    public class VerticalResult
    {
        public float Distance { get; set; }

        public bool HasFoundPerpendicular { get; set; }

        public Vector3 VerticalPoint { get; set; }
    }
}
