/*
 * Describes a difference transformation over one argument, with an optional overflow value and an
 * idle timeout in minutes.
 */
using DORSANEX.Kpi.Runtime.Util;

namespace DORSANEX.Kpi.Runtime.Dataflow;

public class DataSourceDiffTransformation(Either<string, DataSourceTransformationBase> argumentTransformation, double? overflow, int? idleMinutesTimeout)
    : DataSourceTransformationBase([argumentTransformation])
{
    public double? Overflow { get; } = overflow;
    public int? IdleMinutesTimeout { get; } = idleMinutesTimeout;
}
