/*
 * Base class for data providers. A subclass names itself, gives its data class type and default
 * error event code, and pushes new records to a collector in CollectNewDataClasses. The helpers
 * build its folders under the base directory from Name, write warning events under the shared
 * EventSource, and forward a batch of records.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Objects
{
    public abstract class Provider
    {
        public const string EventSource = "TouchpointAnalyticsClient";

        public abstract string Name { get; }

        public abstract Type DataClassType { get; }

        public abstract WindowsEventCodes DefaultErrorCode { get; }

        public abstract void CollectNewDataClasses(ProviderStateFile providerStateFile, IDataClassCollector dataClassCollector);

        /// <summary>
        /// For Name "DiskSelfTest" this is ProviderDataSources/DiskSelfTest under the base
        /// directory, as the tests lay it out.
        /// </summary>
        protected string ProviderDataSourceFolder => SharedProviderDataSourceFolder(Name);

        protected string AdditionalDataFolder => AdditionalSharedDataFolder(Name);

        /// <summary>
        /// Taking a name lets a provider read another provider's folder.
        /// </summary>
        protected string SharedProviderDataSourceFolder(string providerName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProviderDataSources", providerName);
        }

        protected string AdditionalSharedDataFolder(string providerName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AdditionalData", providerName);
        }

        /// <summary>
        /// The code becomes the Windows event ID, so the tests can find the entry by that number.
        /// </summary>
        protected void LogWindowsEventWarning(string message, WindowsEventCodes code)
        {
            EventLog.WriteEntry(EventSource, message, EventLogEntryType.Warning, (int)code);
        }

        /// <summary>
        /// Records reach the collector in enumeration order; an exception from Collect stops the
        /// rest from being sent.
        /// </summary>
        protected void CollectDataClasses(IEnumerable<DataClass> dataClasses, IDataClassCollector dataClassCollector)
        {
            foreach (DataClass dataClass in dataClasses)
            {
                dataClassCollector.Collect(dataClass);
            }
        }
    }
}
