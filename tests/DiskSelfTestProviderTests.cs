/*
 * Runs DiskSelfTestProvider against sample files in the output folder and checks how many records
 * reach the collector and which event IDs appear in the Application event log. The test class is
 * the collector itself and gathers records in a list. Each test rewrites or deletes chosen files
 * through Collect, which saves their bytes first so that Dispose can put them back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using IXVEVO.TouchpointAnalyticsClient.Commons;
using IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using IXVEVO.TouchpointAnalyticsClient.DataClasses.DiskSelfTest;
using IXVEVO.TouchpointAnalyticsClient.Providers.DiskSelfTest;
using Xunit;

namespace IXVEVO.TouchpointAnalyticsClient.Tests
{
    // Runs on the sample machine that stubs/setup lays into the output folder; files a test
    // replaces are put back after it.
    public class DiskSelfTestProviderTests : IDataClassCollector, IDisposable
    {
        private const string Exe = "ProviderDataSources/DiskSelfTest/ETD_SMARTCmd.exe";
        private const string Log = "ProviderDataSources/DiskSelfTest/selftest.csv";
        private const string Wmi = "wmi/Win32_DiskDrive.json";
        private const string Config = "TaConfiguration.json";
        /// <summary>
        /// A disk list whose only drive reports interface NVMe, written over the WMI disk drive
        /// data.
        /// </summary>
        private const string Nvme = "[{\"InterfaceType\": \"NVMe\"}]";

        private readonly List<DataClass> collected = new List<DataClass>();
        private readonly Dictionary<string, byte[]> originals = new Dictionary<string, byte[]>();

        public DiskSelfTestProviderTests()
        {
            // Points Mono's event log at a new temporary folder, so each test instance starts with
            // an empty log and sees only what its own run writes.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
        }

        void IDataClassCollector.Collect(DataClass dataClass) => collected.Add(dataClass);

        public void Dispose()
        {
            foreach (KeyValuePair<string, byte[]> original in originals)
            {
                File.WriteAllBytes(original.Key, original.Value);
            }
        }

        [Fact]
        public void CollectsTheSelfTestsWhoseStatusIsNotIgnored()
        {
            // With the sample files unchanged, two records arrive in this drive order.
            Collect(2, null);
            Assert.Equal(new[] { "WD-WCC4N1234567", "S3Z9NB0K123456" }, collected.ConvertAll(d => ((DiskSelfTestDataClass)d).DriveSN));
            Assert.Equal(new DiskSelfTestDataClass { DriveSN = "S3Z9NB0K123456", TestType = 2, PowerOnHour = 8812, Checkpoint = 3, FailLBA = 1048576, Status = 7, Percent = 90 }, collected[1]);
        }

        [Theory]
        [InlineData("not a signed program")]
        [InlineData(null)]
        public void UnsignedOrMissingUtilityCollectsNothing(string utility)
        {
            // Plain text in place of the utility, or no utility at all, gives no records and one
            // DiskSelfTestNoSignedExeFound event.
            Collect(0, WindowsEventCodes.DiskSelfTestNoSignedExeFound, Exe, utility);
        }

        /// <summary>
        /// An empty ignoredStatus list gives only a config error event; with an NVMe disk, records
        /// arrive only when onlySupportedDisks is false.
        /// </summary>
        [Theory]
        [InlineData(0, WindowsEventCodes.DiskSelfTestConfigError, Config, "{'providers': {'DiskSelfTest': {'ignoredStatus': []}}}")]
        [InlineData(2, null, Config, "{'providers': {'DiskSelfTest': {'ignoredStatus': [15], 'onlySupportedDisks': false}}}", Wmi, Nvme)]
        [InlineData(0, null, Config, "{'providers': {'DiskSelfTest': {'ignoredStatus': [15]}}}", Wmi, Nvme)]
        public void SettingsDecideWhatRuns(int count, WindowsEventCodes? code, params string[] files)
        {
            Collect(count, code, files);
        }

        /// <summary>
        /// An NVMe disk, or drive 0 marked SSD, ends the run with no event; deleting the WMI disk
        /// data gives a critical error.
        /// </summary>
        [Theory]
        [InlineData(null, Wmi, Nvme)]
        [InlineData(null, "AdditionalData/DiskCheck/SmartDiskAttributes.json", "{'0': {'DriveType': 'SSD'}}")]
        [InlineData(WindowsEventCodes.DiskSelfTestWmiCriticalError, Wmi, null)]
        public void UnsupportedOrUnreadableDisksStopTheCollection(WindowsEventCodes? code, params string[] files)
        {
            Collect(0, code, files);
        }

        /// <summary>
        /// Without its log the utility exits with code 1, and a three-field line fails to parse;
        /// both give a config error.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("WD-WCC4N1234567,1,12034\n")]
        public void UtilityFailureOrBadLineCollectsNothing(string log)
        {
            Collect(0, WindowsEventCodes.DiskSelfTestConfigError, Log, log);
        }

        // files: pairs of a path and its new content, null to delete it.
        private void Collect(int count, WindowsEventCodes? code, params string[] files)
        {
            for (int i = 0; i < files.Length; i += 2)
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, files[i]);
                // Read before the change, so the path must already exist; the same path twice in
                // one test throws on Add.
                originals.Add(path, File.ReadAllBytes(path));
                if (files[i + 1] == null) { File.Delete(path); } else { File.WriteAllText(path, files[i + 1]); }
            }

            new DiskSelfTestProvider().CollectNewDataClasses(new ProviderStateFile(), this);

            Assert.Equal(count, collected.Count);
            // A log that has never been written does not exist yet and counts as no events.
            List<long> events = EventLog.Exists("Application") ? new EventLog("Application").Entries.Cast<EventLogEntry>().Select(e => e.InstanceId).ToList() : new List<long>();
            // Exactly one event with the expected ID, or none when code is null.
            Assert.Equal(code.HasValue ? new[] { (long)code } : new long[0], events);
        }
    }
}
