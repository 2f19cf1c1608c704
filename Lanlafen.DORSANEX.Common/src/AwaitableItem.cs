/*
 * Bundles an item with a result completion source, a processing-started signal and a cancellation
 * token for reporting the outcome of processing.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.DORSANEX.Common;

public readonly struct AwaitableItem<TItem, TResult>
{
    public required TItem Item { get; init; }
    public required TaskCompletionSource<TResult> Completion { get; init; }
    public required TaskCompletionSource ProcessingStarted { get; init; }
    public required CancellationToken CancellationToken { get; init; }

    public void CancelProcessing()
    {
        // The try-variant leaves an already completed start signal unchanged and reports
        // cancellation with the stored token.
        ProcessingStarted?.TrySetCanceled(CancellationToken);
    }
}
