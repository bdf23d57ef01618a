// Stands in for UnityEngine.Debug: writes to the console and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static partial class Debug
    {
        public static bool isDebugBuild
        {
            // This is fixed at true. Unity gives false in a player built without the development
            // option.
            get { return true; }
        }

        public static void Log(object message)
        {
            Write(LogType.Log, message, null);
        }

        public static void Log(object message, Object context)
        {
            Write(LogType.Log, message, context);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args), null);
        }

        public static void LogFormat(Object context, string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args), context);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, null);
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, message, context);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(format, args), null);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, null);
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, message, context);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args), null);
        }

        public static void LogErrorFormat(Object context, string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args), context);
        }

        public static void LogException(Exception exception)
        {
            LogException(exception, null);
        }

        public static void LogException(Exception exception, Object context)
        {
            var text = exception.GetType().FullName + ": " + exception.Message;
            Application.RaiseLog(text, exception.StackTrace ?? string.Empty, LogType.Exception);
            Console.Error.WriteLine(text + Environment.NewLine + exception.StackTrace);
        }

        public static void LogAssertion(object message)
        {
            Write(LogType.Assert, message, null);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assertion failed", null);
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Write(LogType.Assert, message, null);
            }
        }

        public static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                Write(LogType.Assert, message, null);
            }
        }

        /// <summary>
        /// This draws nothing, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        /// <summary>
        /// This does nothing, where Unity pauses the editor.
        /// </summary>
        public static void Break()
        {
        }

        /// <summary>
        /// The context object is ignored here. In the Unity editor, clicking the console entry
        /// selects that object.
        /// </summary>
        private static void Write(LogType type, object message, Object context)
        {
            var text = message == null ? "Null" : message.ToString();
            var stackTrace = Environment.StackTrace;
            Application.RaiseLog(text, stackTrace, type);
            if (type == LogType.Log)
            {
                Console.WriteLine(text);
            }
            else
            {
                Console.Error.WriteLine(type + ": " + text);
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
