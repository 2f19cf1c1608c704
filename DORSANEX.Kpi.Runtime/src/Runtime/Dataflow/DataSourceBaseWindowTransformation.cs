/*
 * Base for window transformations over a single argument. It turns the window width and an
 * optional step, both given in fractional minutes, into whole seconds, and uses the width as the
 * step when none is given.
 */
using DORSANEX.Kpi.Runtime.Util;
using System;

namespace DORSANEX.Kpi.Runtime.Dataflow
{
        public abstract class DataSourceBaseWindowTransformation : DataSourceTransformationBase
        {
            public int WidthSeconds { get; }
            public int StepSeconds { get; }

            protected DataSourceBaseWindowTransformation(Either<string, DataSourceTransformationBase> argumentTransformation, double widthFracMinutes, double? stepFracMinutes) : base([argumentTransformation])
            {
                WidthSeconds = FracMinutesToSeconds(widthFracMinutes);
                StepSeconds = stepFracMinutes.HasValue ? FracMinutesToSeconds(stepFracMinutes.Value) : WidthSeconds; 
            }

            private static int FracMinutesToSeconds(double minutesFraction)
            {
                // Rounds to whole seconds, then clamps to between one second and one day. For
                // example, 0.25 min gives 15 s, 0.001 min gives 1 s, and 2000 min (120000 s) gives
                // 86400 s.
                return Math.Min(24 * 60 * 60, (int)Math.Round(Math.Max(1, minutesFraction * 60)));
            }
        }   
}
