/*
 * Value type of the map DiskCheckUtils.LoadDiskAttributes reads; holds only the drive type.
 */
namespace IXVEVO.TouchpointAnalyticsClient.Commons.Objects
{
    public class SmartDiskAttributes
    {
        public string DriveType { get; set; }
    }
}
