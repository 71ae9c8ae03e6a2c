// Stands in for the engine's UnityEngine.Light: holds the light's settings; lights nothing.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float range { get; set; } = 10f;
        public float intensity { get; set; } = 1f;
    }
}
