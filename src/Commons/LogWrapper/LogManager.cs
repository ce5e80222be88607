/*
 * Hands out ILog objects that pass each call unchanged to a log4net logger named for the given
 * type, so callers depend only on ILog. Where output goes depends on how log4net is configured,
 * for instance by Program.Main.
 */
using System;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper
{
    public static class LogManager
    {
        public static ILog GetLogger(Type type)
        {
            return new Log(log4net.LogManager.GetLogger(type));
        }

        private class Log : ILog
        {
            private readonly log4net.ILog log;

            public Log(log4net.ILog log)
            {
                this.log = log;
            }

            public void Debug(string message) => log.Debug(message);

            public void Info(string message) => log.Info(message);

            public void Warn(string message, Exception exception = null) => log.Warn(message, exception);

            public void Error(string message, Exception exception) => log.Error(message, exception);
        }
    }
}
