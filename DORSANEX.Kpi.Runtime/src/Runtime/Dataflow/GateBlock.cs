namespace DORSANEX.Kpi.Runtime.Dataflow;

/// <summary>
/// Lets a run of passing values through only when it lasts at least minDuration (and, with a
/// maximum, at most maxDuration); a run that is too short or too long gets rejectedValue instead.
/// A failing value or a gap in time ends a run; ignored values neither end nor lengthen it and keep
/// their own value. Without a maximum, a run is let through as soon as it reaches minDuration; with
/// one, it is held until it ends or grows past the maximum.
/// </summary>
public class GateBlock<T, TO> : SequenceFunctionBlock<T, T, TO>
{
    private readonly Func<T, ConditionResult> condition;
    private readonly TO rejectedValue;
    private readonly TimeSpan minDuration;
    private readonly TimeSpan? maxDuration;

    private readonly List<Interval<T>> pending = new();
    private TimeSpan runDuration = TimeSpan.Zero;
    private RunState state = RunState.None;
    private DateTimeOffset? lastEnd;

    public GateBlock(
        IFunctionBlock<T, T> argument,
        Func<T, ConditionResult> condition,
        TO rejectedValue,
        TimeSpan minDuration,
        TimeSpan? maxDuration)
        : base(argument)
    {
        this.condition = condition;
        this.rejectedValue = rejectedValue;
        this.minDuration = minDuration;
        this.maxDuration = maxDuration;
    }

    protected override Interval<TO>[] Transformation(Interval<T>[] intervals)
    {
        var result = new List<Interval<TO>>();
        foreach (var interval in intervals)
        {
            if (lastEnd != null && interval.Start != lastEnd)
                EndRun(result);
            lastEnd = interval.End;

            switch (condition(interval.Value))
            {
                case ConditionResult.Fail:
                    EndRun(result);
                    result.Add(Passed(interval));
                    break;

                case ConditionResult.Ignore:
                    if (state == RunState.Pending)
                        pending.Add(interval);
                    else
                        result.Add(Passed(interval));
                    break;

                default:
                    if (state == RunState.Passing)
                    {
                        result.Add(Passed(interval));
                        break;
                    }

                    if (state == RunState.Rejecting)
                    {
                        result.Add(Rejected(interval));
                        break;
                    }

                    state = RunState.Pending;
                    pending.Add(interval);
                    runDuration += (interval.End ?? interval.Start) - interval.Start;

                    if (maxDuration != null && runDuration > maxDuration)
                    {
                        Flush(result, false);
                        state = RunState.Rejecting;
                    }
                    else if (maxDuration == null && runDuration >= minDuration)
                    {
                        Flush(result, true);
                        state = RunState.Passing;
                    }

                    break;
            }
        }

        return result.ToArray();
    }

    private void EndRun(List<Interval<TO>> result)
    {
        if (state == RunState.Pending)
            Flush(result, runDuration >= minDuration);

        state = RunState.None;
        runDuration = TimeSpan.Zero;
    }

    private void Flush(List<Interval<TO>> result, bool passed)
    {
        result.AddRange(pending.Select(i =>
            passed || condition(i.Value) == ConditionResult.Ignore ? Passed(i) : Rejected(i)));
        pending.Clear();
    }

    private static Interval<TO> Passed(Interval<T> interval) =>
        new(interval.Start, interval.End, interval.Value is TO value ? value : default);

    private Interval<TO> Rejected(Interval<T> interval) => new(interval.Start, interval.End, rejectedValue);

    private enum RunState
    {
        None,
        Pending,
        Passing,
        Rejecting
    }
}
