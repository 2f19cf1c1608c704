
/*
 * Downtime source keeping reasons in the Unscheduled category, published as unplannedDowntimes.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 210)]
    class UnplannedDowntimeValue : DowntimeCategoryValue
    {
        public UnplannedDowntimeValue() : base(DowntimeCategory.Unscheduled, "unplannedDowntimes")
        {
        }
    }
}
