/*
 * Named KPI source returning double intervals for equipment over a time range.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IKpiBasicValueSource
{
    string Name { get; }
    Interval<double>[] GetValue(long equipment, DateTimeOffset start, DateTimeOffset end);
}
