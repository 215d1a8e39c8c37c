// Stand-in for Unity's UnityEngine.Debug and Gizmos: log lines go to standard output prefixed with the game time; drawing does nothing.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(string.Empty, message);
        }

        public static void Log(object message, Object context)
        {
            Write(string.Empty, message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(string.Empty, string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        public static void LogError(object message, Object context)
        {
            Write("Error: ", message);
        }

        /// <summary>
        /// Only the type, message and throwing method are written here, with no stack trace, which
        /// Unity's log includes.
        /// </summary>
        public static void LogException(Exception exception)
        {
            var site = exception.TargetSite;
            Write("Exception: ", exception.GetType().Name + ": " + exception.Message
                + (site == null ? string.Empty : " (at " + site.DeclaringType + "." + site.Name + ")"));
        }

        /// <summary>
        /// Each DrawLine overload draws nothing here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        private static void Write(string level, object message)
        {
            Console.WriteLine("[" + Time.time.ToString("0.000", CultureInfo.InvariantCulture) + "] " + level + message);
        }
    }

    public static class Gizmos
    {
        public static void DrawIcon(Vector3 center, string name)
        {
        }

        public static void DrawIcon(Vector3 center, string name, bool allowScaling)
        {
        }
    }
}
