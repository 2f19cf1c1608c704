/*
 * Holds one windowing step: its single input, which is a source name or a nested transformation,
 * and a window size.
 */
using DORSANEX.Kpi.Runtime.Util;

namespace DORSANEX.Kpi.Runtime.Dataflow;

public class DataSourceWindowTransformation : DataSourceTransformationBase
{
    public DataSourceWindowTransformation(Either<string, DataSourceTransformationBase> argumentTransformation, double windowSize) : base(new [] { argumentTransformation })
    {
        WindowSize = windowSize;
    }

    /// <summary>
    /// Stored as given, with no range check.
    /// </summary>
    public double WindowSize { get; }
}
