// Stands in for the engine's UnityEngine.MeshFilter: holds the mesh a renderer and colliders use.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        internal Mesh sharedMesh;

        // This object's own mesh: a mesh shared with others (as after Instantiate) is copied on first use.
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null)
                {
                    Follow(new Mesh { owner = this });
                }
                else if (sharedMesh.owner != this)
                {
                    Mesh copy = Instantiate(sharedMesh);
                    copy.name = sharedMesh.name + " Instance";
                    copy.owner = this;
                    Follow(copy);
                }
                return sharedMesh;
            }
            set
            {
                Follow(value);
                if (value != null)
                {
                    value.owner = this;
                }
            }
        }

        // The object's own mesh replaces the one it had; a mesh collider of the object that held the old one
        // (or none) takes the new one, so the object is hit where it is drawn.
        void Follow(Mesh next)
        {
            MeshCollider collider = gameObject != null ? gameObject.GetComponent<MeshCollider>() : null;
            if (collider != null && collider.sharedMesh == sharedMesh)
            {
                collider.sharedMesh = next;
            }
            sharedMesh = next;
        }
    }
}
