using UnityEngine;

/// <summary>
/// Runs coroutines for objects that may be switched off while the coroutine is waiting. It is
/// made on first use and kept across scene loads.
/// </summary>
public class CoroutineRunner : MonoBehaviour
{
    private static CoroutineRunner instance;

    public static CoroutineRunner Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("CoroutineRunner").AddComponent<CoroutineRunner>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
}
