// Stand-in for WMI (System.Management), which Mono does not implement: a query yields the
// instances of the class named after FROM, read from wmi/<class>.json under the base directory.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            string className = Regex.Match(queryString, @"\bFROM\s+(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
            string json = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wmi", className + ".json"));
            return JsonConvert.DeserializeObject<ManagementObjectCollection>(json);
        }
    }

    public class ManagementObjectCollection : List<ManagementBaseObject>
    {
    }

    // Property names to values; the indexer throws for a property the instance lacks, as WMI does.
    public class ManagementBaseObject : Dictionary<string, object>
    {
    }
}
