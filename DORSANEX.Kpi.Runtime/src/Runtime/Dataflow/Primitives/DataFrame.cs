namespace DORSANEX.Kpi.Runtime.Dataflow.Primitives;

/// <summary>
/// User defined data
/// </summary>
/// <typeparam name="T">TTimesacaleContext</typeparam>
public abstract class DataFrame<T>
{
    public abstract Range<T> Range { get; }
}
