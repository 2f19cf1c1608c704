
/*
 * Downtime source for the ShortDowntime system reason, published as shortDowntimeDowntimes.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 290)]
    class ShortDowntimeDowntimeValue : DowntimeReasonValue
    {
        public ShortDowntimeDowntimeValue() : base(SystemDefinedReasonOfDowntime.ShortDowntime, "shortDowntimeDowntimes")
        {
        }
    }
}
