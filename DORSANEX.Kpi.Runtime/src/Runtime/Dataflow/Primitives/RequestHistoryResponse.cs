/*
 * Reply carrier for history requests: each reply holds one frame and whether the request is
 * finished. The resolver wraps the requester's callback. Incomplete reports a partial chunk, and
 * the Completed overloads end the request with an explicit available range or the frame's own.
 */
#region using

using System;

#endregion

namespace DORSANEX.Kpi.Runtime.Dataflow.Primitives;

public class RequestHistoryResponse<T, TD>
{
    public TD data;
    public bool RequestCompleted;
    public Range<T> AvailableRange;
}


public class RequestHistoryResponseResolver<T, TD> where TD : DataFrame<T>
{
    private readonly Action<RequestHistoryResponse<T, TD>> callback;

    public RequestHistoryResponseResolver(Action<RequestHistoryResponse<T, TD>> callback)
    {
        this.callback = callback;
    }

    /// <summary>
    /// AvailableRange keeps its default here; DataSource reads it only from the completing reply.
    /// </summary>
    public void Incomplete(TD data)
    {
        this.callback(new() { data = data, RequestCompleted = false });
    }

    public void Completed(TD data, Range<T> availableRange)
    {
        this.callback(
            new() { data = data, RequestCompleted = true, AvailableRange = availableRange }
        );
    }

    public void Completed(TD data)
    {
        this.callback(
            new()
            {
                data = data,
                RequestCompleted = true,
                AvailableRange = data.Range
            }
        );
    }
}
