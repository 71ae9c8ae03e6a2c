using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs work on a pool thread and hands actions back to the engine's main loop, where this
/// component's Update runs them in the order they were queued.
/// </summary>
public class Loom : MonoBehaviour
{
    // Cleared when the editor scene is left, so the next use builds a new Loom object.
    public static bool initialized;
    private static Loom current;
    private static readonly List<Action> queued = new List<Action>();
    private readonly List<Action> running = new List<Action>();

    /// <summary>
    /// Builds the Loom object in the active scene. Call it from the main thread.
    /// </summary>
    public static void Initialize()
    {
        if (initialized && current != null)
        {
            return;
        }
        initialized = true;
        current = new GameObject("Loom").AddComponent<Loom>();
    }

    /// <summary>
    /// Safe from any thread; the action runs in the next Update.
    /// </summary>
    public static void QueueOnMainThread(Action action)
    {
        lock (queued)
        {
            queued.Add(action);
        }
    }

    public static void RunAsync(Action action)
    {
        Initialize();
        ThreadPool.QueueUserWorkItem(state =>
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        });
    }

    private void Update()
    {
        lock (queued)
        {
            running.AddRange(queued);
            queued.Clear();
        }
        try
        {
            foreach (Action action in running)
            {
                action();
            }
        }
        finally
        {
            // An action that throws is not run again next frame.
            running.Clear();
        }
    }
}
