// Stands in for the engine's UnityEngine.Networking.IMultipartFormSection: one part of a multipart form post.
namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
        string fileName { get; }
        string contentType { get; }
    }
}
