/*
 * Data carriers for incremental fetching. FetchingTask raises DataFetched for each appended batch
 * and moves Start to that batch's end, so the next fetch resumes there. Complete finishes the task
 * and raises one last FetchResult whose intervals are null. WithDelay makes a copy whose events
 * are re-raised on the original's subscribers.
 */
using DORSANEX.Kpi.Configuration;

namespace DORSANEX.Kpi.Runtime;

/// <summary>
/// Результат получения очередного интервала
/// Completed == true обозанчает завершение, а null в качестве интервала
/// </summary>
public class FetchResult
{
    public FetchResult(Interval<double>[] intervals)
    {
        Intervals = intervals;
    }

    public FetchResult() : this(null)
    {
    }

    public Interval<double>[] Intervals { get; }

    /// <summary>
    /// A null array, not an empty one, signals completion; an empty batch still counts as data.
    /// </summary>
    public bool Completed => Intervals == null;
}

public class FetchingTask
{
    public Id EquipmentId { get; init; }
    public BasicValueConfiguration BasicValueConfiguration { get; init; }
    public DelayRule Delay { get; init; } = DelayRule.Default;
    public Task Completed => completed.Task;
    public CancellationToken CancellationToken { get; init; }
    public DateTimeOffset Start;
    public DateTimeOffset End;
    public Func<Task> OnIteration = () => Task.CompletedTask;
    public object Tag { get; init; }
    /// <summary>
    /// Each instance owns its own source, so a WithDelay copy finishing does not complete the
    /// original's Completed task, though its final event is forwarded.
    /// </summary>
    private TaskCompletionSource<bool> completed = new();

    public FetchingTask()
    {
    }

    public FetchingTask WithDelay(DelayRule delay)
    {
        var copy = new FetchingTask
        {
            BasicValueConfiguration = this.BasicValueConfiguration,
            Delay = delay,
            CancellationToken = this.CancellationToken,
            End = this.End,
            EquipmentId = this.EquipmentId,
            OnIteration = this.OnIteration,
            Start = this.Start,
            Tag = this.Tag,
        };
        // Events raised on the copy are passed to the original's DataFetched handlers, so
        // subscribers to the original also see the copy's batches and completion.
        copy.DataFetched += OnDataFetched;
        return copy;
    }

    internal void Complete()
    {
        // TrySetResult lets Complete run more than once without throwing, but each call raises
        // another completion event.
        completed.TrySetResult(true);
        OnDataFetched(new FetchResult());
    }

    private void OnDataFetched(FetchResult fetchResult)
    {
        DataFetched?.Invoke(fetchResult);
    }

    public void Append(Interval<double>[] fetchedValues)
    {
        OnDataFetched(new FetchResult(fetchedValues));
        // Last() throws on an empty array; when the last interval is open, Start becomes MaxValue.
        Start = fetchedValues.Last().End ?? DateTimeOffset.MaxValue;
    }

    public event Action<FetchResult> DataFetched;
}
