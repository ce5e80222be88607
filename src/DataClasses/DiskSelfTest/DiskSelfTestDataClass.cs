/*
 * Holds one disk self-test result as a serializable record. Its seven values are written to JSON
 * under the short keys "1" through "7", while DateTime and ClassVersion come from the DataClass
 * base. Equality and the hash code cover only the seven keyed values, so two records that differ
 * only in DateTime compare equal and hash alike.
 */
using System;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects.Attributes;
using Newtonsoft.Json;

namespace IXVEVO.TouchpointAnalyticsClient.DataClasses.DiskSelfTest
{
    [DataClassKey("7.21")]
    public class DiskSelfTestDataClass : DataClass
    {
        public override DateTime DateTime { get; set; }

        public override string ClassVersion => "1.0";

        [JsonProperty("1")] public string DriveSN { get; set; }

        [JsonProperty("2")] public int TestType { get; set; }

        [JsonProperty("3")] public long PowerOnHour { get; set; }

        [JsonProperty("4")] public long Checkpoint { get; set; }

        [JsonProperty("5")] public long FailLBA { get; set; }

        [JsonProperty("6")] public int Status { get; set; }

        [JsonProperty("7")] public int Percent { get; set; }

        /// <summary>
        /// Compares the records field by field, and string.Equals treats two null serial numbers as
        /// equal. The other record must not be null, which the public overload ensures before it
        /// calls this one.
        /// </summary>
        protected bool Equals(DiskSelfTestDataClass other)
        {
            return string.Equals(DriveSN, other.DriveSN) && TestType == other.TestType && PowerOnHour == other.PowerOnHour &&
                   Checkpoint == other.Checkpoint && FailLBA == other.FailLBA && Status == other.Status &&
                   Percent == other.Percent;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The types must match exactly rather than pass an is check, so an instance of a
            // subclass never equals a base instance and equality stays symmetric.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((DiskSelfTestDataClass)obj);
        }

        /// <summary>
        /// Get HashCode override.
        /// </summary>
        public override int GetHashCode()
        {
            // Each step multiplies the running value by 397 and XORs in the next field. The
            // unchecked block lets the multiplication wrap instead of throwing on overflow, and a
            // null DriveSN contributes 0.
            unchecked
            {
                int hashCode = (DriveSN != null ? DriveSN.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ TestType;
                hashCode = (hashCode * 397) ^ PowerOnHour.GetHashCode();
                hashCode = (hashCode * 397) ^ Checkpoint.GetHashCode();
                hashCode = (hashCode * 397) ^ FailLBA.GetHashCode();
                hashCode = (hashCode * 397) ^ Status;
                hashCode = (hashCode * 397) ^ Percent;
                return hashCode;
            }
        }
    }
}
