/*
 * A dataflow block contract with one input target per argument, each taking interval arrays, and
 * one source for results.
 */
using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Kpi.Runtime.Dataflow
{
    public interface IFunctionBlock<T, TO>
    {
        ITargetBlock<Interval<T>[]>[] Arguments { get; }

        ISourceBlock<Interval<TO>[]> Result { get; }
    }
}
