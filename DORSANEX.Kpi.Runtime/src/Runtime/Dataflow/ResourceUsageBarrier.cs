/*
 * Counts in-flight actions with a CountdownEvent that starts at one. Exec adds a count for each
 * action and releases it afterwards. CancelAsync blocks new actions, releases the initial count
 * and returns a task that completes once every running action has released.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Kpi.Runtime.Dataflow
{
    /// <summary>
    /// Manage concurrent object usage and the object disposal.
    /// </summary>
    public class ResourceUsageBarrier
    {
        public Task CancelAsync()
        {
            cts.Cancel();
            // This releases the initial count. A repeated call throws once the count has reached
            // zero, because CountdownEvent.Signal does not go below zero.
            ce.Signal();
            return ce.WaitHandle.ToTaskAsync();
        }

        public void Exec(Action resourceAction)
        {
            // TryAddCount fails once the count has reached zero, so actions arriving after
            // cancellation finishes are skipped silently.
            if (cts.IsCancellationRequested || !ce.TryAddCount()) 
                return;
            try
            {
                resourceAction();
            }
            finally
            {
                ce.Signal();
            }
        }

        #region Private

        private readonly CancellationTokenSource cts = new();
        private readonly CountdownEvent ce = new (1);

        #endregion
    }
}
