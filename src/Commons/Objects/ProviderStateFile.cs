/*
 * Empty type handed to CollectNewDataClasses by Program and the tests.
 */
namespace IXVEVO.TouchpointAnalyticsClient.Commons.Objects
{
    public class ProviderStateFile
    {
    }
}
