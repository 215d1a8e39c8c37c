/*
 * Provides one shared log4net setup and a logger per type. The single instance, built when the
 * class is first used, loads log4net settings from a Resources text asset, then GetLog returns a
 * cached ILog for each runtime type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using log4net.Config;
using UnityEngine;

namespace Brivenex.AC.Manager
{
    public class LoggerManager
    {
        private readonly Dictionary<Type, ILog> _logDic = new Dictionary<Type, ILog>();

        private LoggerManager()
        {
            // Web player builds skip this configuration, so log4net is left unconfigured there.
            if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
            {
                return;
            }
			byte[] logBytes = Resources.Load<TextAsset>("Config/log4net").bytes;
			XmlConfigurator.Configure(new MemoryStream(logBytes));
        }

        private static readonly LoggerManager _instance = new LoggerManager();

        public static LoggerManager Instance
        {
            get { return _instance; }
        }

        public ILog GetLog(object obj)
        {
            var type = obj.GetType();
            return GetLog(type);
        }

        public ILog GetLog(Type type)
        {
            // Repeated requests for the same type return the same cached logger.
            if (_logDic.ContainsKey(type))
            {
                return _logDic[type];
            }
            var log = log4net.LogManager.GetLogger(type);
            _logDic.Add(type, log);
            return log;
        }
    }
}
