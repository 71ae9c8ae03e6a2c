using UnityEngine;

namespace DilitechUnityShare.Diagnosis
{
    /// <summary>
    /// Writes tagged messages to the engine log.
    /// </summary>
    public class ShareLogHelper
    {
        public static ShareLogHelper Instance { get; } = new ShareLogHelper();

        public void Warning(string message, string tag)
        {
            Debug.LogWarning("[" + tag + "] " + message);
        }
    }
}
