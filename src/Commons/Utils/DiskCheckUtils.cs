/*
 * Reads SmartDiskAttributes.json from the data folder into a map from integer key to drive
 * attributes; a missing file or bad JSON throws.
 */
using System.Collections.Generic;
using System.IO;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using Newtonsoft.Json;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Utils
{
    public static class DiskCheckUtils
    {
        public static Dictionary<int, SmartDiskAttributes> LoadDiskAttributes(string dataFolder, string providerFolder)
        {
            string json = File.ReadAllText(Path.Combine(dataFolder, "SmartDiskAttributes.json"));
            // JSON keys such as "0" become int keys: {'0': {'DriveType': 'SSD'}} gives entry 0
            // with DriveType SSD.
            return JsonConvert.DeserializeObject<Dictionary<int, SmartDiskAttributes>>(json);
        }
    }
}
