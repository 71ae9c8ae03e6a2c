// Stands in for the engine's UnityEngine.RaycastHit: what a physics ray struck.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }

        // The triangle struck on a mesh collider; -1 on other colliders.
        public int triangleIndex { get; internal set; }

        public Transform transform => collider != null ? collider.transform : null;
    }
}
