// Stands in for the post-processing stack's UnityEngine.Rendering.PostProcessing.PostProcessVolume: a volume of
// effects that can be switched on and off; it draws nothing.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessVolume : MonoBehaviour
    {
    }
}
