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
                    sharedMesh = new Mesh { owner = this };
                }
                else if (sharedMesh.owner != this)
                {
                    Mesh copy = Instantiate(sharedMesh);
                    copy.name = sharedMesh.name + " Instance";
                    copy.owner = this;
                    sharedMesh = copy;
                }
                return sharedMesh;
            }
            set
            {
                sharedMesh = value;
                if (value != null)
                {
                    value.owner = this;
                }
            }
        }
    }
}
