/*
 * Console entry point that runs the disk self-test provider once and prints each collected record
 * through ConsoleDataClassCollector. Any exception escaping the provider is logged with log4net
 * and also written to the Windows event log as an error under the provider's default code.
 */
using System;
using System.Diagnostics;
using IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using IXVEVO.TouchpointAnalyticsClient.Providers.DiskSelfTest;
using log4net.Config;

namespace IXVEVO.TouchpointAnalyticsClient
{
    public static class Program
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(Program));

        public static void Main()
        {
            // Runs first so that log4net has a console appender before LOG is used.
            BasicConfigurator.Configure();
            Provider provider = new DiskSelfTestProvider();
            try
            {
                provider.CollectNewDataClasses(new ProviderStateFile(), new ConsoleDataClassCollector());
            }
            catch (Exception ex)
            {
                string message = "Provider " + provider.Name + " failed: " + ex.Message;
                LOG.Error(message, ex);
                EventLog.WriteEntry(Provider.EventSource, message, EventLogEntryType.Error, (int)provider.DefaultErrorCode);
            }
        }
    }
}
