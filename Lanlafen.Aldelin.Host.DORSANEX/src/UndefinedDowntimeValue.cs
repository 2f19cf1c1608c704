
/*
 * Downtime source keeping reasons whose category is Undefined, published as undefinedDowntimes.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 220)]
    class UndefinedDowntimeValue : DowntimeCategoryValue
    {
        public UndefinedDowntimeValue() : base(DowntimeCategory.Undefined, "undefinedDowntimes")
        {
        }
    }
}
