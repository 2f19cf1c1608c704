using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Kpi.Runtime.Dataflow;

/// <summary>
/// A network of blocks seen as one: the given argument targets feed it and the given result source
/// ends it.
/// </summary>
public class ComplexFunctionBlock<T, TO> : IFunctionBlock<T, TO>
{
    public ITargetBlock<Interval<T>[]>[] Arguments { get; init; }

    public ISourceBlock<Interval<TO>[]> Result { get; init; }
}
