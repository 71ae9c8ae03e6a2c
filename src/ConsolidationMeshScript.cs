/*
 * Stores nested lists of Vector3 points, hidden from the Unity Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsolidationMeshScript:MonoBehaviour
{
    [HideInInspector]
    public List<List<Vector3>> borderV3;
}
