// Stands in for the engine's UnityEngine.MeshRenderer: the renderer of a MeshFilter's mesh.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
