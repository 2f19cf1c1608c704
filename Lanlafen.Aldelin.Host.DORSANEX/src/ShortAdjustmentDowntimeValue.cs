
/*
 * Downtime source for the ShortAdjustment system reason, kept apart from the plain Adjustment
 * source.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 300)]
    class ShortAdjustmentDowntimeValue : DowntimeReasonValue
    {
        public ShortAdjustmentDowntimeValue() : base(SystemDefinedReasonOfDowntime.ShortAdjustment, "shortAdjustmentDowntimes")
        {
        }
    }
}
