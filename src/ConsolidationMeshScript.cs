using System.Collections.Generic;
using ConsolidationMesh;
using UnityEngine;

public class ConsolidationMeshScript:MonoBehaviour
{
    [HideInInspector]
    public List<List<Vector3>> borderV3;
}
