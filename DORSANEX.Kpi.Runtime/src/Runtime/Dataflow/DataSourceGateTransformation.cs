/*
 * Describes a gate transformation over one argument whose duration bounds are given in minutes.
 */
using DORSANEX.Kpi.Runtime.Util;

namespace DORSANEX.Kpi.Runtime.Dataflow;

public class DataSourceGateTransformation(Either<string, DataSourceTransformationBase> argumentTransformation, double minDuration, double? maxDuration)
    : DataSourceTransformationBase([argumentTransformation])
{
    /// <summary>
    /// Minutes are converted to TimeSpan here, so 1.5 becomes 90 seconds; a null maximum stays
    /// null.
    /// </summary>
    public TimeSpan MinDuration { get; } = TimeSpan.FromMinutes(minDuration);
    public TimeSpan? MaxDuration { get; } = maxDuration.HasValue ? TimeSpan.FromMinutes(maxDuration.Value) : null;
}
