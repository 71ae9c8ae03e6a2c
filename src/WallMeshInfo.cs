/*
 * Attaches a public, initially empty list of Vector3 points to a GameObject.
 */
using UnityEngine;
public class WallMeshInfo : MonoBehaviour
{
    public System.Collections.Generic.List<Vector3> points = new System.Collections.Generic.List<Vector3>();


}
