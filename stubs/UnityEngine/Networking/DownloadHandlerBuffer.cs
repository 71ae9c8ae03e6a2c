// Stands in for the engine's UnityEngine.Networking.DownloadHandlerBuffer: keeps the body in memory.
namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
