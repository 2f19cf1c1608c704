/*
 * Base transformation node whose arguments are either names or nested transformations;
 * ArgumentsCount is derived from them.
 */
using DORSANEX.Kpi.Runtime.Util;

namespace DORSANEX.Kpi.Runtime.Dataflow;

public class DataSourceTransformationBase
{
    /// <summary>
    /// Sentinel built through the private argument-less constructor; callers compare against this
    /// exact instance.
    /// </summary>
    public static DataSourceTransformationBase Void { get; } = new DataSourceTransformationBase();

    public Either<string, DataSourceTransformationBase>[] Arguments { get; }

    public int ArgumentsCount => Arguments.Length;

    private DataSourceTransformationBase()
    {
        Arguments = [];
    }

    protected DataSourceTransformationBase(Either<string, DataSourceTransformationBase>[] arguments)
    {
        Arguments = arguments;
    }

    /// <summary>
    /// Wraps a single nested transformation into a one-element argument array.
    /// </summary>
    protected DataSourceTransformationBase(DataSourceTransformationBase argumentTransformation)
            : this([Either<string, DataSourceTransformationBase>.Create(argumentTransformation)])
    {
    }
}
