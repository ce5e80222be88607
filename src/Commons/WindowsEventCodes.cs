/*
 * Event IDs for disk self-test failures; Provider and Program cast them to int to use as the
 * Windows event ID.
 */
namespace IXVEVO.TouchpointAnalyticsClient.Commons
{
    public enum WindowsEventCodes
    {
        DiskSelfTestProviderError = 7210,
        DiskSelfTestNoSignedExeFound = 7211,
        DiskSelfTestConfigError = 7212,
        DiskSelfTestWmiCriticalError = 7213,
        DiskSelfTestWmiReadError = 7214,
        DiskSelfTestWmiGenericError = 7215
    }
}
