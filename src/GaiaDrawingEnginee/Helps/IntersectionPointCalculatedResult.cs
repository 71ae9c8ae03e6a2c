/*
 * Carries whether two segments crossed and, if they did, the crossing point.
 */
using UnityEngine;

namespace GaiaDrawingEnginee.Helps
{
    public class IntersectionPointCalculatedResult
    {
        public bool IsIntersected { get; set; }
        public Vector3 IntersectionPoint { get; set; }
    }
}
