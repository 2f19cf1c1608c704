using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Kpi.Runtime.Dataflow;

/// <summary>
/// Wraps an argument block and turns each batch it yields into a new batch, keeping state between
/// batches. Its inputs are the argument's inputs; a null or empty transformation result is not
/// passed on, and completion or a fault of the argument reaches the result.
/// </summary>
public abstract class SequenceFunctionBlock<T, TA, TO> : IFunctionBlock<T, TO>
{
    private readonly BufferBlock<Interval<TO>[]> result = new();

    protected SequenceFunctionBlock(IFunctionBlock<T, TA> argument)
    {
        Arguments = argument.Arguments;

        var transformation = new ActionBlock<Interval<TA>[]>(intervals =>
        {
            var transformed = Transformation(intervals);
            if (transformed is { Length: > 0 })
                result.Post(transformed);
        });
        argument.Result.LinkWithCompletionTo(transformation);
        transformation.Completion.ContinueWith(t =>
        {
            if (t.IsFaulted)
                ((IDataflowBlock)result).Fault(t.Exception!);
            else
                result.Complete();
        });
    }

    public ITargetBlock<Interval<T>[]>[] Arguments { get; }

    public ISourceBlock<Interval<TO>[]> Result => result;

    /// <summary>
    /// Called once per batch, in order, never concurrently.
    /// </summary>
    protected abstract Interval<TO>[] Transformation(Interval<TA>[] intervals);
}
