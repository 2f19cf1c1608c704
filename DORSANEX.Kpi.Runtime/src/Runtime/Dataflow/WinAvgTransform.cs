using DORSANEX.Kpi.Runtime.Util;

namespace DORSANEX.Kpi.Runtime.Dataflow;

/// <summary>
/// Time-weighted average over windows of the given width and optional step in minutes.
/// </summary>
public class WinAvgTransform : DataSourceBaseWindowTransformation
{
    public WinAvgTransform(
        Either<string, DataSourceTransformationBase> argumentTransformation,
        double widthFracMinutes,
        double? stepFracMinutes
    )
        : base(argumentTransformation, widthFracMinutes, stepFracMinutes)
    {
    }
}
