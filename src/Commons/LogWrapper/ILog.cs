/*
 * Logging interface used across the client; warnings take an optional exception and errors need
 * one.
 */
using System;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper
{
    public interface ILog
    {
        void Debug(string message);

        void Info(string message);

        void Warn(string message, Exception exception = null);

        void Error(string message, Exception exception);
    }
}
