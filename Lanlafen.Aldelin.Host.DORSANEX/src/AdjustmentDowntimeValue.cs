
/*
 * Downtime source limited to reasons whose system-defined reason is Adjustment, published as
 * adjustmentDowntimes.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 280)]
    class AdjustmentDowntimeValue : DowntimeReasonValue
    {
        public AdjustmentDowntimeValue() : base(SystemDefinedReasonOfDowntime.Adjustment, "adjustmentDowntimes")
        {
        }
    }
}
