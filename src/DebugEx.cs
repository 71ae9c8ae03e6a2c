/*
 * Wraps Unity's Debug.Log, LogWarning and LogError behind Conditional("VERBOSE"), so calls and
 * their argument evaluation are compiled away unless VERBOSE is defined where they are called.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public static class DebugEx
{
    [Conditional("VERBOSE")]
    public static void Log(object message, Object obj = null)
    {
        Debug.Log(message, obj);
    }

    [Conditional("VERBOSE")]
    public static void LogWarning(object message, Object obj = null)
    {
        Debug.LogWarning(message, obj);
    }

    [Conditional("VERBOSE")]
    public static void LogError(object message, Object obj = null)
    {
        Debug.LogError(message, obj);
    }
}
