using System;
using System.Threading.Tasks;
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Runtime.Dataflow.Primitives;

namespace DORSANEX.Kpi.Runtime.Dataflow
{
    /// <summary>
    /// Factory delegates that take a configuration and an equipment id and produce either a history
    /// request handler over IntervalDataFrame data or an async store handler for frame arrays.
    /// </summary>
    public delegate RequestHistoryDelegate<DateTimeOffset, IntervalDataFrame> RequestHandlerFabric<T>(T configuration, long equipmentId);

    public delegate Func<IntervalDataFrame[], Task> StoreHandlerFabric<T>(T configuration, long equipmentId); 
}
