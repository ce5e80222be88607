/*
 * Loads TaConfiguration.json from the application base directory as one JSON object and answers
 * typed lookups by JSON path. Each Instance access parses the file again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Configuration
{
    public class TaConfigurationFile
    {
        private readonly JObject settings;

        private TaConfigurationFile(string path)
        {
            settings = JObject.Parse(File.ReadAllText(path));
        }

        // Read anew each time, so a changed file takes effect on the next collection.
        public static TaConfigurationFile Instance =>
            new TaConfigurationFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TaConfiguration.json"));

        public List<T> ReadList<T>(string key)
        {
            try
            {
                // A missing key and a value that cannot convert to List<T> both give an empty
                // list, so a caller cannot tell them apart.
                return settings.SelectToken(key)?.ToObject<List<T>>() ?? new List<T>();
            }
            catch (Exception)
            {
                return new List<T>();
            }
        }

        public bool? ReadBool(string key)
        {
            // Gives null only when the key is absent; unlike ReadList, a failed conversion is not
            // caught and reaches the caller.
            return settings.SelectToken(key)?.Value<bool>();
        }
    }
}
