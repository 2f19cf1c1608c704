
/*
 * Downtime source limited to reasons whose system-defined reason is Maintenance.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 260)]
    class MaintenanceDowntimeValue : DowntimeReasonValue
    {
        public MaintenanceDowntimeValue() : base(SystemDefinedReasonOfDowntime.Maintenance, "maintenanceDowntimes")
        {
        }
    }
}
