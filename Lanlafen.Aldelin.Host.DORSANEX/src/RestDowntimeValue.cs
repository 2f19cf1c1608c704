/*
 * KPI basic value for downtimes with the system-defined Break reason, ordered at 270.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

[KpiBasicValueSource(Order = 270)]
internal class RestDowntimeValue : DowntimeReasonValue
{
  public RestDowntimeValue() : base(SystemDefinedReasonOfDowntime.Break, "restDowntimes") {}
}
