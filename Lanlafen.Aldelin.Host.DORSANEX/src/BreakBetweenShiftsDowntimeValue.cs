
/*
 * Downtime source for the BreakBetweenShifts system reason, published under the differently worded
 * name restBetweenShiftsDowntimes.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 310)]
    class BreakBetweenShiftsDowntimeValue : DowntimeReasonValue
    {
        public BreakBetweenShiftsDowntimeValue() : base(SystemDefinedReasonOfDowntime.BreakBetweenShifts, "restBetweenShiftsDowntimes")
        {
        }
    }
}
