/*
 * Aggregation kind carried by metric entries and MetricsAttribute.
 */
namespace WelbeLio.APIs
{
    public enum AggregationType
    {
    }
}
