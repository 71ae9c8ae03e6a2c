// Stands in for the post-processing stack's UnityEngine.Rendering.PostProcessing.PostProcessLayer: a camera's
// post-processing settings (its anti-aliasing mode); it draws nothing.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessLayer : MonoBehaviour
    {
        public enum Antialiasing
        {
            None = 0,
            TemporalAntialiasing = 3
        }

        public Antialiasing antialiasingMode = Antialiasing.None;
    }
}
