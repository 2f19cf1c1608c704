using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Kpi.Runtime.Dataflow;

/// <summary>
/// Applies a function point by point to one or more interval inputs: each time an input brings data,
/// the span that every input already covers is merged (one result interval per overlap of the
/// inputs' intervals) and passed on, and the inputs are consumed up to that span's end. The result
/// completes when all inputs have completed.
/// </summary>
public class IntervalFunctionBlock<T, TO> : IFunctionBlock<T, TO>
{
    private readonly Func<T[], TO> function;
    private readonly IntervalQueue<T>[] queues;
    private readonly BufferBlock<Interval<TO>[]> result = new();
    private readonly object sync = new();

    public IntervalFunctionBlock(Func<T, TO> function) : this(args => function(args[0]), 1)
    {
    }

    public IntervalFunctionBlock(Func<T, T, TO> function) : this(args => function(args[0], args[1]), 2)
    {
    }

    public IntervalFunctionBlock(Func<T[], TO> function, int argumentsCount)
    {
        this.function = function;
        queues = Enumerable.Range(0, argumentsCount).Select(_ => new IntervalQueue<T>()).ToArray();

        Arguments = queues.Select(queue =>
        {
            var input = new ActionBlock<Interval<T>[]>(intervals => Append(queue, intervals));
            return input;
        }).ToArray<ITargetBlock<Interval<T>[]>>();

        Task.WhenAll(Arguments.Select(a => a.Completion)).ContinueWith(t =>
        {
            if (t.IsFaulted)
                ((IDataflowBlock)result).Fault(t.Exception!);
            else
                result.Complete();
        });
    }

    public ITargetBlock<Interval<T>[]>[] Arguments { get; }

    public ISourceBlock<Interval<TO>[]> Result => result;

    private void Append(IntervalQueue<T> queue, Interval<T>[] intervals)
    {
        lock (sync)
        {
            queue.Enqueue(intervals);

            if (queues.Any(q => !q.Any()))
                return;

            var end = queues.Min(q => q.QueueEnd);
            var merged = queues
                .Select(q => q.Cut(end: end).Where(i => i.End != null))
                .ToArray()
                .Merge(function)
                .ToArray();

            foreach (var q in queues)
                q.DequeueUntil(end);

            if (merged.Length > 0)
                result.Post(merged);
        }
    }
}
