// Stands in for the engine's UnityEngine.Networking.UnityWebRequestAsyncOperation: what SendWebRequest returns for
// a coroutine to wait on.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest webRequest)
        {
            this.webRequest = webRequest;
        }

        public UnityWebRequest webRequest { get; }
    }
}
