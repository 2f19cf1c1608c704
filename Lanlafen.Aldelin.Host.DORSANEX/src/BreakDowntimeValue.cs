
/*
 * Downtime source for the Break system reason, published under the name restDowntimes.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 270)]
    class BreakDowntimeValue : DowntimeReasonValue
    {
        public BreakDowntimeValue() : base(SystemDefinedReasonOfDowntime.Break, "restDowntimes")
        {
        }
    }
}
