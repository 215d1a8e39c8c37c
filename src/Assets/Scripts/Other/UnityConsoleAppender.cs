/*
 * Routes log4net events to the Unity console. Error goes to Debug.LogError and Warn to
 * Debug.LogWarning; because levels are matched exactly, every other level, including Fatal, goes
 * to Debug.Log.
 */
using log4net.Appender;
using log4net.Core;
using UnityEngine;

namespace Brivenex.AC.Other
{
    public class UnityConsoleAppender : AppenderSkeleton
    {
        protected override void Append(LoggingEvent loggingEvent)
        {
            string msg = RenderLoggingEvent(loggingEvent);
            if (loggingEvent.Level == Level.Error)
            {
                Debug.LogError(msg);
            }
            else if (loggingEvent.Level == Level.Warn)
            {
                Debug.LogWarning(msg);
            }
            else
            {
                Debug.Log(msg);
            }
        }
    }
}
