/*
 * Window transformation that passes its argument, fractional-minute width and optional step to its
 * base class unchanged and adds no logic.
 */
#region using

using System.Reflection.Metadata;
using DORSANEX.Kpi.Runtime.Util;

#endregion

namespace DORSANEX.Kpi.Runtime.Dataflow;

public class WinMaxTransform : DataSourceBaseWindowTransformation
{
    public WinMaxTransform(
        Either<string, DataSourceTransformationBase> argumentTransformation,
        double widthFracMinutes,
        double? stepFracMinutes
    )
        : base(argumentTransformation, widthFracMinutes, stepFracMinutes)
    {
    }
}
