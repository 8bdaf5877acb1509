// Stands in for the Unity engine: Debug and the Unity logger (messages go to the console).
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    public interface ILogger : ILogHandler
    {
        ILogHandler logHandler { get; set; }
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        bool IsLogTypeAllowed(LogType logType);
        void Log(LogType logType, object message);
        void Log(object message);
        void Log(string tag, object message);
        void LogWarning(string tag, object message);
        void LogError(string tag, object message);
        void LogException(Exception exception);
        void LogFormat(LogType logType, string format, params object[] args);
    }

    // Writes to the console and tells Application.logMessageReceived.
    internal sealed class ConsoleLogHandler : ILogHandler
    {
        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            string text = args == null || args.Length == 0 ? format : string.Format(format, args);
            Write(logType, text, "");
        }

        public void LogException(Exception exception, Object context)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        static void Write(LogType type, string text, string stack)
        {
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.WriteLine(prefix + text + (stack.Length > 0 ? "\n" + stack : ""));
            Application.RaiseLog(text, stack, type);
        }
    }

    public class Logger : ILogger
    {
        public Logger(ILogHandler logHandler)
        {
            this.logHandler = logHandler;
        }

        public ILogHandler logHandler { get; set; }
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;

        public bool IsLogTypeAllowed(LogType logType)
        {
            // With filterLogType set to Exception every type passes here, whereas Unity then lets
            // only exceptions through.
            return logEnabled && (logType == LogType.Exception || logType <= filterLogType);
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public void Log(LogType logType, object message)
        {
            if (IsLogTypeAllowed(logType))
                logHandler.LogFormat(logType, null, "{0}", Text(message));
        }

        public void Log(LogType logType, object message, Object context)
        {
            if (IsLogTypeAllowed(logType))
                logHandler.LogFormat(logType, context, "{0}", Text(message));
        }

        public void Log(object message) { Log(LogType.Log, message); }
        public void Log(string tag, object message) { Log(LogType.Log, tag + ": " + Text(message)); }
        public void LogWarning(string tag, object message) { Log(LogType.Warning, tag + ": " + Text(message)); }
        public void LogError(string tag, object message) { Log(LogType.Error, tag + ": " + Text(message)); }

        public void LogException(Exception exception) { LogException(exception, null); }

        public void LogException(Exception exception, Object context)
        {
            if (logEnabled)
                logHandler.LogException(exception, context);
        }

        public void LogFormat(LogType logType, string format, params object[] args)
        {
            if (IsLogTypeAllowed(logType))
                logHandler.LogFormat(logType, null, format, args);
        }

        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            if (IsLogTypeAllowed(logType))
                logHandler.LogFormat(logType, context, format, args);
        }
    }

    public static class Debug
    {
        static readonly Logger Default = new Logger(new ConsoleLogHandler());

        public static ILogger unityLogger { get { return Default; } }

        internal static void Reset()
        {
            Default.logHandler = new ConsoleLogHandler();
            Default.logEnabled = true;
            Default.filterLogType = LogType.Log;
        }
        /// <summary>
        /// Always true in this stub; Unity gives true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Default.Log(LogType.Log, message); }
        public static void Log(object message, Object context) { Default.Log(LogType.Log, message, context); }
        public static void LogFormat(string format, params object[] args) { Default.LogFormat(LogType.Log, format, args); }
        public static void LogFormat(Object context, string format, params object[] args) { Default.LogFormat(LogType.Log, context, format, args); }
        public static void LogWarning(object message) { Default.Log(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Default.Log(LogType.Warning, message, context); }
        public static void LogWarningFormat(string format, params object[] args) { Default.LogFormat(LogType.Warning, format, args); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { Default.LogFormat(LogType.Warning, context, format, args); }
        public static void LogError(object message) { Default.Log(LogType.Error, message); }
        public static void LogError(object message, Object context) { Default.Log(LogType.Error, message, context); }
        public static void LogErrorFormat(string format, params object[] args) { Default.LogFormat(LogType.Error, format, args); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { Default.LogFormat(LogType.Error, context, format, args); }
        public static void LogException(Exception exception) { Default.LogException(exception, null); }
        public static void LogException(Exception exception, Object context) { Default.LogException(exception, context); }
        public static void LogAssertion(object message) { Default.Log(LogType.Assert, message); }

        public static void Assert(bool condition)
        {
            if (!condition)
                Default.Log(LogType.Assert, "Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
                Default.Log(LogType.Assert, message);
        }

        /// <summary>
        /// Does nothing here, unlike Unity, where it pauses the editor.
        /// </summary>
        public static void Break() { }
        /// <summary>
        /// These draw nothing in this stub; in Unity they draw lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
