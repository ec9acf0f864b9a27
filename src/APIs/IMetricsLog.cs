/*
 * Sink for metric entries, which accepts them through LogItem or LogVCR.
 */
namespace WelbeLio.APIs
{
    public interface IMetricsLog
    {
        void LogItem(IMetricEntry metricEntry);
        void LogVCR(IMetricEntry metricEntry);
    }
}
