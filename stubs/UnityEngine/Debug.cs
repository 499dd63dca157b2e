// Stand-in for UnityEngine.Debug (engine not available here): prints one tagged line per call while
// Debug.unityLogger.logEnabled is on.
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        class Logger : ILogger { public bool logEnabled { get; set; } = true; }

        public static ILogger unityLogger { get; } = new Logger();

        static void Print(string tag, object message)
        {
            if (unityLogger.logEnabled) Console.WriteLine("[" + tag + "] " + (message ?? "Null"));
        }

        public static void Log(object message) { Print("Log", message); }
        public static void LogError(object message) { Print("Error", message); }
        public static void LogFormat(string format, params object[] args) { Print("Log", string.Format(format, args)); }
    }
}
