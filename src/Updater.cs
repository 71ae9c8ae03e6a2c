/*
 * Lazily creates a persistent GameObject named Updater on first Instance access; each frame it
 * passes Time.deltaTime to every callback added with AddFun, and RemoveFun removes one when given
 * the same delegate.
 */
using UnityEngine;
using System;

public class Updater : MonoBehaviour
{

    private static Updater instance;

    private System.Action<float> OnUpdate;

    public static Updater Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("Updater");
                instance = go.AddComponent<Updater>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    private void Update()
    {
        if (OnUpdate!=null)
        {
            OnUpdate(Time.deltaTime);
        }
    }

    public void AddFun(System.Action<float> callback)
    {
        OnUpdate += callback;
    }

    public void RemoveFun(System.Action<float> callback)
    {
        OnUpdate -= callback;
    }
}
