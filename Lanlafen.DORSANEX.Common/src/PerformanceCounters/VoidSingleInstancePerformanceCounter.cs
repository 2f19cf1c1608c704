/*
 * Counter that discards every update: RawValue always reads 0, setting it is ignored, and the
 * change methods do nothing, so one shared instance serves all callers.
 */
namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

public class VoidSingleInstancePerformanceCounter : ISingleInstancePerformanceCounter
{
    public static VoidSingleInstancePerformanceCounter Instance = new();
    public string Name => string.Empty;

    public long RawValue
    {
        get => 0;
        set { }
    }

    public void Decrement()
    {
    }

    public void Increment()
    {
    }

    public void IncrementBy(long value)
    {
    }

    public void RemoveInstance()
    {
    }
}
