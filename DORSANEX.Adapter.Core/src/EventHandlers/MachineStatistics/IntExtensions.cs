namespace DORSANEX.Adapter.Core.EventHandlers.MachineStatistics;

public static class IntExtensions
{
    /// <summary>
    /// Negative values become 0, e.g. a counter reading of -5 counts as 0 parts.
    /// </summary>
    public static int PositiveOrZero(this int value) => value < 0 ? 0 : value;
}
