/*
 * Turns a WaitHandle into a Task through a one-shot thread-pool wait with no timeout. The task
 * completes with a null result when the handle is signalled.
 */
using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Kpi.Runtime.Dataflow
{
    public static class WaitHandleEx
    {
        public static Task ToTaskAsync(this WaitHandle waitHandle)
        {
            var tcs = new TaskCompletionSource<object>();

            ThreadPool.RegisterWaitForSingleObject(waitHandle,
                (o, timeout) => { tcs.SetResult(null!); },
                null, -1, true);

            return tcs.Task;
        }
    }
    
}
