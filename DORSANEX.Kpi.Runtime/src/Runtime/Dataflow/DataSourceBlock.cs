/*
 * Mutable holder that pairs a time-keyed source of interval data frames with a (data type,
 * equipment) tag. Void is one shared empty instance.
 */
using DORSANEX.Kpi.Runtime.Dataflow.Primitives;
using System;

namespace DORSANEX.Kpi.Runtime.Dataflow
{
    public class DataSourceBlock
    {
        public DataSource<DateTimeOffset, IntervalDataFrame> source;

        public (string dataType, long equipment) tag;

        public static DataSourceBlock Void { get; } = new();

        public DataSourceBlock() {}
    }
}
