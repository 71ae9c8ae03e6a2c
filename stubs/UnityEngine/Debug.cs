// Stands in for the engine's UnityEngine.Debug: writes to the console and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message, LogType.Log);
        }

        /// <summary>
        /// The context is ignored here. In Unity it names the object that the console entry selects
        /// in the editor.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Write(message, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Write(message, LogType.Warning);
        }

        public static void LogWarning(object message, Object context)
        {
            Write(message, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Write(message, LogType.Error);
        }

        public static void LogError(object message, Object context)
        {
            Write(message, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            string text = exception.GetType().Name + ": " + exception.Message;
            Console.Error.WriteLine(exception);
            Application.RaiseLog(text, exception.StackTrace ?? "", LogType.Exception);
        }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Log)
            {
                Console.WriteLine(text);
                Application.RaiseLog(text, "", type);
            }
            else
            {
                Console.Error.WriteLine(type + ": " + text);
                Application.RaiseLog(text, new System.Diagnostics.StackTrace(2, true).ToString(), type);
            }
        }
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }
}
