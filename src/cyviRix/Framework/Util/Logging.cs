using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace cyviRix.Framework.Util
{
    /// <summary>The client's log, written to a daily file in <see cref="LogFolder"/>.</summary>
    public static class Logging
    {
        private static readonly object configureLock = new object();
        private static bool configured;

        public static ILog MyLogger
        {
            get { return GetLogger("Prm.Client"); }
        }

        /// <summary>The folder of the log files, under the user's storage; created on first use.</summary>
        public static string LogFolder
        {
            get
            {
                string folder = Path.Combine(PersonalStorageLib.BaseFolder, "Logs");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public static void LogException(ILog logger, string message, Exception ex)
        {
            logger.Error(message, ex);
        }

        public static void LogException(string message, Exception ex)
        {
            LogException(MyLogger, message, ex);
        }

        public static void LogMessage(ILog logger, string message)
        {
            logger.Info(message);
        }

        private static ILog GetLogger(string name)
        {
            lock (configureLock)
            {
                if (!configured)
                {
                    configured = true;
                    var appender = new RollingFileAppender
                    {
                        File = Path.Combine(LogFolder, "Prm.Client.log"),
                        AppendToFile = true,
                        RollingStyle = RollingFileAppender.RollingMode.Date,
                        Layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline%exception")
                    };
                    appender.ActivateOptions();
                    BasicConfigurator.Configure(LogManager.GetRepository(typeof(Logging).Assembly), appender);
                }
            }
            return LogManager.GetLogger(typeof(Logging).Assembly, name);
        }

        /// <summary>The log of the application's own events.</summary>
        public static ILog MyAppLogger
        {
            get { return GetLogger("Prm.Client.Application"); }
        }
    }
}
