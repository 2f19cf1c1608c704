using System;

namespace DORSANEX.Kpi.Runtime.Dataflow.Primitives
{
    /// <summary>
    /// Delegates for history requests: a range and a values-required flag, answered through a
    /// resolver callback.
    /// </summary>
    public delegate void RequestCallbackDelegate<T, TD>(RequestHistoryResponse<T, TD> response);

    public delegate void RequestHistoryDelegate<T, TD>(Range<T> range, bool valuesRequired, RequestHistoryResponseResolver<T, TD> callback) where TD : DataFrame<T>;
}
