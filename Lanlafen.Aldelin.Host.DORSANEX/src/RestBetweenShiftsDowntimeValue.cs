/*
 * KPI basic value for downtimes with the system-defined BreakBetweenShifts reason, reported under
 * the name restBetweenShiftsDowntimes.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

[KpiBasicValueSource(Order = 310)]
internal class RestBetweenShiftsDowntimeValue : DowntimeReasonValue
{
  public RestBetweenShiftsDowntimeValue() : base(SystemDefinedReasonOfDowntime.BreakBetweenShifts, "restBetweenShiftsDowntimes") {}
}
