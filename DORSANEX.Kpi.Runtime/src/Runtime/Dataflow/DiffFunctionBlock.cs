using System.Numerics;

namespace DORSANEX.Kpi.Runtime.Dataflow;

/// <summary>
/// Counter difference: when the argument's value changes from one interval to the next, the
/// increase is spread as a rate per hour over the span the previous value was held, so summing the
/// result over time gives the counted amount. A decrease counts as a wrap of the counter when an
/// overflow value is given. When the previous value was held longer than the idle timeout, the
/// span before the last timeout seconds gets zero and the increase goes to those last seconds.
/// The last value stays pending until the next one arrives.
/// </summary>
public class DiffFunctionBlock<T> : SequenceFunctionBlock<T, T, T> where T : INumber<T>
{
    private readonly double? overflow;
    private readonly int? idleTimeoutSeconds;
    private Interval<T> previous;

    public DiffFunctionBlock(IFunctionBlock<T, T> argument, double? overflow, int? idleTimeoutSeconds)
        : base(argument)
    {
        this.overflow = overflow;
        this.idleTimeoutSeconds = idleTimeoutSeconds;
    }

    protected override Interval<T>[] Transformation(Interval<T>[] intervals)
    {
        var result = new List<Interval<T>>();
        foreach (var current in intervals)
        {
            if (previous != null && previous.Start < current.Start)
            {
                var increase = current.Value - previous.Value;
                if (overflow is { } wrap && increase < T.Zero)
                    increase += T.CreateChecked(wrap);

                var spanStart = previous.Start;
                if (idleTimeoutSeconds is { } timeout && (current.Start - spanStart).TotalSeconds > timeout)
                {
                    spanStart = current.Start.AddSeconds(-timeout);
                    result.Add(new Interval<T>(previous.Start, spanStart, T.Zero));
                }

                var hours = T.CreateChecked((current.Start - spanStart).TotalHours);
                result.Add(new Interval<T>(spanStart, current.Start, increase / hours));
            }

            previous = current;
        }

        return result.ToArray();
    }
}
