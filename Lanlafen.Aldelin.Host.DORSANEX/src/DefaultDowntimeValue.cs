
/*
 * Downtime source limited to reasons marked with the Default system-defined reason.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 250)]
    class DefaultDowntimeValue : DowntimeReasonValue
    {
        public DefaultDowntimeValue() : base(SystemDefinedReasonOfDowntime.Default, "defaultDowntimes")
        {
        }
    }
}
