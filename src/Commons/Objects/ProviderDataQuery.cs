/*
 * Runs a WMI query once, when constructed, and steps through the resulting objects one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Objects
{
    public class ProviderDataQuery
    {
        private readonly IEnumerator<ManagementBaseObject> results;

        public ProviderDataQuery(string query)
        {
            results = new ManagementObjectSearcher(query).Get().Cast<ManagementBaseObject>().GetEnumerator();
        }

        /// <summary>
        /// Must return true before the first ReadString; the enumerator starts before the first
        /// object.
        /// </summary>
        public bool MoveNext()
        {
            return results.MoveNext();
        }

        /// <summary>
        /// Yields null when the property's value is null; a property name the object lacks makes
        /// the indexer throw.
        /// </summary>
        public string ReadString(string property)
        {
            return results.Current[property]?.ToString();
        }
    }
}
