// Stand-in for UnityEngine.Debug (Unity engine): logging into Host.log, Application.logMessageReceived and optionally the console.
using System;

namespace UnityEngine {
    public static class Debug {
        /// <summary>
        /// Log, LogWarning and LogError here pass an empty stack trace to logMessageReceived, while
        /// Unity normally supplies the calling stack.
        /// </summary>
        public static void Log(object message) {
            Emit(Text(message), "", LogType.Log);
        }

        public static void LogWarning(object message) {
            Emit(Text(message), "", LogType.Warning);
        }

        public static void LogError(object message) {
            Emit(Text(message), "", LogType.Error);
        }

        static string Text(object message) {
            return message == null ? "Null" : message.ToString();
        }

        internal static void Emit(string text, string stackTrace, LogType type) {
            Host.log.Add(text);
            if (Host.echoLog) {
                if (type == LogType.Log) Console.WriteLine(text);
                else Console.WriteLine(type + ": " + text + (type == LogType.Exception ? "\n" + stackTrace : ""));
            }
            Application.RaiseLog(text, stackTrace, type);
        }
    }
}
