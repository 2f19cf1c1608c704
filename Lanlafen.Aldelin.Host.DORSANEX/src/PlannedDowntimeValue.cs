
/*
 * Downtime source keeping reasons in the Scheduled category, published as plannedDowntimes.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 200)]
    class PlannedDowntimeValue : DowntimeCategoryValue
    {
        public PlannedDowntimeValue() : base(DowntimeCategory.Scheduled, "plannedDowntimes")
        {
        }
    }
}
