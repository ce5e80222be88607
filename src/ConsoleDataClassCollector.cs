/*
 * Prints each collected record as one line: its DataClassKeyAttribute key, a tab, then the record
 * as JSON.
 */
using System;
using IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects.Attributes;
using Newtonsoft.Json;

namespace IXVEVO.TouchpointAnalyticsClient
{
    public class ConsoleDataClassCollector : IDataClassCollector
    {
        public void Collect(DataClass dataClass)
        {
            // A type without the attribute leaves key null, and the next line then throws.
            DataClassKeyAttribute key = (DataClassKeyAttribute)Attribute.GetCustomAttribute(dataClass.GetType(), typeof(DataClassKeyAttribute));
            Console.WriteLine(key.Key + "\t" + JsonConvert.SerializeObject(dataClass));
        }
    }
}
