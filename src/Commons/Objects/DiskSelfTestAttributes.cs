/*
 * Plain holder for one self-test line; ParseLine fills the seven properties from the seven CSV
 * fields in order.
 */
namespace IXVEVO.TouchpointAnalyticsClient.Commons.Objects
{
    public class DiskSelfTestAttributes
    {
        public string DriveSerialNumber { get; set; }

        public int TestType { get; set; }

        public long PowerOnHour { get; set; }

        public long Checkpoint { get; set; }

        public long FailLba { get; set; }

        public int Status { get; set; }

        public int Percent { get; set; }
    }
}
