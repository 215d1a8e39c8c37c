/*
 * Logging extension methods callable on any object, forwarding each call to a log4net ILog for
 * that object. The logger is resolved again on every call.
 */
using Brivenex.AC.Manager;
using log4net;

namespace Brivenex.AC.Extension
{
    /// <summary>
    /// 以调用者类型的log4net日志输出
    /// </summary>
    public static class LoggerEx
    {
        private static ILog GetLog(object obj)
        {
            // If the caller is already an ILog it is used directly; otherwise LoggerManager
            // supplies a log for the object.
            return obj as ILog ?? LoggerManager.Instance.GetLog(obj);
        }

        public static void Debug(this object obj, object message)
        {
            GetLog(obj).Debug(message);
        }

        public static void DebugFormat(this object obj, string format, params object[] args)
        {
            GetLog(obj).DebugFormat(format, args);
        }

        /// <summary>
        /// Maps to log4net's Info level.
        /// </summary>
        public static void LogFormat(this object obj, string format, params object[] args)
        {
            GetLog(obj).InfoFormat(format, args);
        }

        public static void LogWarning(this object obj, object message)
        {
            GetLog(obj).Warn(message);
        }

        public static void LogWarningFormat(this object obj, string format, params object[] args)
        {
            GetLog(obj).WarnFormat(format, args);
        }

        public static void LogError(this object obj, object message)
        {
            GetLog(obj).Error(message);
        }

        public static void LogErrorFormat(this object obj, string format, params object[] args)
        {
            GetLog(obj).ErrorFormat(format, args);
        }
    }
}
