/*
 * Sink that receives each record a provider produces, one call per record.
 */
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces
{
    public interface IDataClassCollector
    {
        void Collect(DataClass dataClass);
    }
}
