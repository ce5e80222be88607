/*
 * Checks two rules of DiskSelfTestDataClass. Equality and the hash code depend on the seven
 * self-test fields but not on DateTime, and the JSON ends with those seven fields named "1" to
 * "7".
 */
using System;
using IXVEVO.TouchpointAnalyticsClient.DataClasses.DiskSelfTest;
using Newtonsoft.Json;
using Xunit;

namespace IXVEVO.TouchpointAnalyticsClient.Tests
{
    public class DiskSelfTestDataClassTests
    {
        private static DiskSelfTestDataClass Record() => new DiskSelfTestDataClass
        {
            DriveSN = "A", TestType = 1, PowerOnHour = 2, Checkpoint = 3, FailLBA = 4, Status = 5, Percent = 6, DateTime = DateTime.Now
        };

        [Fact]
        public void EqualityIgnoresOnlyTheDateTime()
        {
            DiskSelfTestDataClass record = Record(), later = Record();
            later.DateTime = record.DateTime.AddDays(1);
            Assert.Equal(record, later);
            Assert.Equal(record.GetHashCode(), later.GetHashCode());

            // Each change alters one field of a fresh record, which shows that every field counts
            // toward equality on its own.
            Action<DiskSelfTestDataClass>[] changes =
            {
                d => d.DriveSN = "B", d => d.TestType = 0, d => d.PowerOnHour = 0, d => d.Checkpoint = 0,
                d => d.FailLBA = 0, d => d.Status = 0, d => d.Percent = 0
            };
            foreach (Action<DiskSelfTestDataClass> change in changes)
            {
                DiskSelfTestDataClass other = Record();
                change(other);
                Assert.NotEqual(record, other);
            }
        }

        [Fact]
        public void PayloadUsesTheNamesOneToSeven()
        {
            // Record's values A and 1 to 6 appear in field order under the names 1 to 7; EndsWith
            // leaves unchecked whatever comes before them, such as the timestamp.
            Assert.EndsWith("\"1\":\"A\",\"2\":1,\"3\":2,\"4\":3,\"5\":4,\"6\":5,\"7\":6}", JsonConvert.SerializeObject(Record()));
        }
    }
}
