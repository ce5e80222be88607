/*
 * Runs a signed command-line disk utility to read self-test results and turns each result into a
 * DiskSelfTestDataClass for the collector. CollectNewDataClasses drives the sequence: it verifies
 * the executable's signature, reads the ignored-status list and the supported-disks flag from
 * configuration, and may stop the run if any disk is of an unsupported kind. It then loads the
 * results, drops those with ignored statuses and hands the rest on. Each failure it handles logs a
 * warning and a Windows event, then returns without collecting anything. The loading, signature,
 * WMI and SMART lookups are virtual, so a subclass can replace each source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXVEVO.TouchpointAnalyticsClient.Commons;
using IXVEVO.TouchpointAnalyticsClient.Commons.Configuration;
using IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces;
using IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using IXVEVO.TouchpointAnalyticsClient.Commons.Utils;
using IXVEVO.TouchpointAnalyticsClient.DataClasses.DiskSelfTest;

namespace IXVEVO.TouchpointAnalyticsClient.Providers.DiskSelfTest
{
    public class DiskSelfTestProvider : Provider
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(DiskSelfTestProvider));

        public override string Name => "DiskSelfTest";

        public override Type DataClassType => typeof(DiskSelfTestDataClass);

        public override WindowsEventCodes DefaultErrorCode => WindowsEventCodes.DiskSelfTestProviderError;

        /// <summary>
        /// Keeps only the disks whose Status is not in ignoredStatus. With ignoredStatus [0, 4], a
        /// disk with Status 4 is dropped and one with Status 1 is kept. The input set is left
        /// unchanged.
        /// </summary>
        private HashSet<DiskSelfTestAttributes> FilterDiskAttributes(HashSet<DiskSelfTestAttributes> disks, List<int> ignoredStatus)
        {
            HashSet<DiskSelfTestAttributes> filteredDisks = new HashSet<DiskSelfTestAttributes>();
            foreach (DiskSelfTestAttributes disk in disks)
            {
                if (!ignoredStatus.Contains(disk.Status)) { filteredDisks.Add(disk); }
            }
            return filteredDisks;
        }

        protected virtual HashSet<DiskSelfTestAttributes> LoadDiskAttributes(string dataFolderPath, string executableFolderPath)
        {
            return EtdSmartCmdUtils.GetData(dataFolderPath, executableFolderPath);
        }

        protected virtual bool ExecutableIsSigned(string executablePath)
        {
            return EtdSmartCmdUtils.ExecutableIsSigned(executablePath);
        }

        public override void CollectNewDataClasses(ProviderStateFile providerStateFile,
            IDataClassCollector dataClassCollector)
        {
            // The signature is checked first, so when validation fails no configuration or WMI
            // work happens and the utility is never run.
            string executablePath = Path.Combine(ProviderDataSourceFolder, "ETD_SMARTCmd.exe");
            if (!ExecutableIsSigned(executablePath))
            {
                string message = string.Format("DiskSelfTest executable didn't pass digital signature validation. Execution aborted: [{0}]", executablePath);
                LOG.Warn(message);
                LogWindowsEventWarning(message + executablePath, WindowsEventCodes.DiskSelfTestNoSignedExeFound);
                return;
            }

            List<int> ignoredStatus = TaConfigurationFile.Instance.ReadList<int>("providers.DiskSelfTest.ignoredStatus");
            bool? checkOnlySupportedDisks = TaConfigurationFile.Instance.ReadBool("providers.DiskSelfTest.onlySupportedDisks");
            // An empty list is treated as unreadable configuration and stops collection, so the
            // filter below always has at least one status to drop.
            if (ignoredStatus.Count == 0)
            {
                string message = "Configuration for DiskSelfTest ignored status could not be read.";
                LOG.Warn(message);
                LogWindowsEventWarning(message, WindowsEventCodes.DiskSelfTestConfigError);
                return;
            }

            // A missing flag counts as true, so the supported-disk check is skipped only when
            // configuration explicitly sets it to false.
            if (!checkOnlySupportedDisks.HasValue || checkOnlySupportedDisks.Value)
            {
                if (!AllDisksAreSupported())
                {
                    return;
                }
            }
            else
            {
                LOG.Debug("Check for supported disks disabled by config");
            }

            HashSet<DiskSelfTestAttributes> disks;
            try
            {
                // Any exception from the utility ends the run with nothing collected.
                disks = LoadDiskAttributes(AdditionalDataFolder, ProviderDataSourceFolder);
            }
            catch (Exception ex)
            {
                string message = "Unable to read values from disk test utility. Problem is: " + ex.Message;
                LOG.Warn(message);
                LogWindowsEventWarning(message + ex.Message, WindowsEventCodes.DiskSelfTestConfigError);
                return;
            }

            // Each record is stamped with the local time at the moment it is converted, and this
            // DateTime takes no part in the record's equality.
            List<DiskSelfTestDataClass> diskSelfTestDataClasses = FilterDiskAttributes(disks, ignoredStatus)
            .ToList().ConvertAll(data =>
                new DiskSelfTestDataClass
                {
                    DriveSN = data.DriveSerialNumber,
                    TestType = data.TestType,
                    PowerOnHour = data.PowerOnHour,
                    Checkpoint = data.Checkpoint,
                    FailLBA = data.FailLba,
                    Status = data.Status,
                    Percent = data.Percent,
                    DateTime = DateTime.Now
                }
            );

            CollectDataClasses(diskSelfTestDataClasses, dataClassCollector);
        }

        protected virtual ProviderDataQuery GetPhysicalWmiQueryResult()
        {
            return new ProviderDataQuery("SELECT * FROM Win32_DiskDrive");
        }

        protected virtual Dictionary<int, SmartDiskAttributes> GetSmartAttributes()
        {
            string sharedDataFolder = AdditionalSharedDataFolder("DiskCheck");
            string sharedProviderFolder = SharedProviderDataSourceFolder("DiskCheck");

            return DiskCheckUtils.LoadDiskAttributes(sharedDataFolder, sharedProviderFolder);
        }

        /// <summary>
        /// Returns false as soon as one disk fails either check. First, every WMI drive's
        /// InterfaceType must be IDE, SCSI or USB; then every SMART entry's DriveType must be HDD
        /// or AF. With no drives and no SMART entries it returns true. A failure to run the query
        /// or to iterate its results also returns false.
        /// </summary>
        protected virtual bool AllDisksAreSupported()
        {
            ProviderDataQuery wmiResult;
            try
            {
                wmiResult = GetPhysicalWmiQueryResult();
            }
            catch (Exception ex)
            {
                string message = "Error while fetching values from WMI: " + ex.Message;
                LOG.Warn(message, ex);
                LogWindowsEventWarning(message + ex.Message, WindowsEventCodes.DiskSelfTestWmiCriticalError);
                return false;
            }

            try
            {
                while (wmiResult.MoveNext())
                {
                    // A drive whose interface type cannot be read is logged and skipped, so it
                    // does not block the run.
                    try
                    {
                        string interfaceType = wmiResult.ReadString("InterfaceType");
                        if (interfaceType != "IDE" && interfaceType != "SCSI" && interfaceType != "USB")
                        {
                            LOG.Info("Disk with unsupported interface type present, won't run self test");
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        LOG.Warn("Could not parse interface type from WMI", ex);
                        LogWindowsEventWarning("Could not parse interface type from WMI" + ex.Message, WindowsEventCodes.DiskSelfTestWmiReadError);
                        // Continue processing other drives.
                    }
                }
            }
            catch (Exception ex)
            {
                string message = "Error while iterating values from WMI: " + ex.Message;
                LOG.Warn(message, ex);
                LogWindowsEventWarning(message + ex.Message, WindowsEventCodes.DiskSelfTestWmiGenericError);
                return false;
            }

            // The SMART attributes come from the DiskCheck provider's shared folders. An exception
            // thrown while loading them is not caught here and propagates out of this method and
            // out of CollectNewDataClasses.
            foreach (SmartDiskAttributes diskCheckAttribute in GetSmartAttributes().Values)
            {
                if (diskCheckAttribute.DriveType != "HDD" && diskCheckAttribute.DriveType != "AF")
                {
                    LOG.Info("Disk with unsupported type present, won't run self test");
                    return false;
                }
            }
            return true;
        }
    }
}
