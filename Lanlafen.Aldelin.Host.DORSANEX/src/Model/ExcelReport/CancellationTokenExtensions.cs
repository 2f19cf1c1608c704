/*
 * Exposes a cancellation token as a task that becomes canceled when the token is canceled, at once
 * if it already is, and otherwise never completes.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX.Model.ExcelReport
{
    public static class CancellationTokenExtensions
    {
        public static Task AsTaskAsync(this CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<bool>();
            cancellationToken.Register(() =>
            {
                tcs.TrySetCanceled();
            }, useSynchronizationContext: false);
            return tcs.Task;
        }
    }
}
