// Stands in for the engine's UnityEngine.Networking.MultipartFormDataSection: a named text field of a form post.
using System.Text;

namespace UnityEngine.Networking
{
    public class MultipartFormDataSection : IMultipartFormSection
    {
        public MultipartFormDataSection(string name, string data)
        {
            sectionName = name;
            sectionData = Encoding.UTF8.GetBytes(data);
        }

        public string sectionName { get; }
        public byte[] sectionData { get; }

        public string fileName
        {
            get { return null; }
        }

        public string contentType
        {
            get { return "text/plain; charset=utf-8"; }
        }
    }
}
