/*
 * Copies the counters of a machine statistics event into read-only properties. A null event gives
 * zero parts and zero durations, so callers need no null check.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentStatistics
{
    public int TotalNumberOfMachinedParts { get; }

    public TimeSpan PowerOnPeriod { get; }

    public TimeSpan AutomaticOperationTime { get; }

    public TimeSpan CuttingTime { get; }

    public EquipmentStatistics(MachineStatisticsEvent @event)
    {
        TotalNumberOfMachinedParts = @event?.TotalNumberOfMachinedParts ?? default;
        PowerOnPeriod = @event?.PowerOnPeriod ?? TimeSpan.Zero;
        AutomaticOperationTime = @event?.AutomaticOperationTime ?? TimeSpan.Zero;
        CuttingTime = @event?.CuttingTime ?? TimeSpan.Zero;
    }
}
