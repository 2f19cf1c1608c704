using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Implements mechanism of using an unbounded channel for processing items with a specified strategy.
/// </summary>
/// <typeparam name="TItem">The type of item to be processed with the specified strategy.</typeparam>
public class ChannelManager<TItem> : IAsyncDisposable
{
    private readonly IChannelManageStrategy<TItem> strategy;
    private readonly ILogger logger;
    private readonly CancellationTokenSource disposeToken = new();
    private readonly Channel<TItem> channel;

    private readonly Task task;

    public ChannelManager(IChannelManageStrategy<TItem> strategy, ILogger logger)
    {
        ArgumentNullException.ThrowIfNull(strategy, nameof(strategy));
        ArgumentNullException.ThrowIfNull(logger, nameof(logger));

        this.strategy = strategy;
        this.logger = logger;
        // SingleReader matches the single loop in RunAsync; many threads may enqueue concurrently.
        this.channel = Channel.CreateUnbounded<TItem>(new UnboundedChannelOptions
            {AllowSynchronousContinuations = strategy.AllowSynchronousContinuations, SingleReader = true, SingleWriter = false});
        // The reader loop starts on the thread pool in the constructor, so items can be handled as
        // soon as they are enqueued.
        this.task = Task.Run(() => RunAsync().AsTask());
    }

    /// <summary>
    /// The main function of the <see cref="ChannelManager{TItem}"/> - reading and processing items using the specified strategy.
    /// </summary>
    private async ValueTask RunAsync()
    {
        try
        {
            // The outer loop ends when WaitToReadAsync returns false, which happens once the
            // writer is completed and the channel is empty, or when disposal cancels the token.
            while (
                !this.disposeToken.IsCancellationRequested &&
                await this.channel.Reader.WaitToReadAsync().ConfigureAwait(false))
            {
                // Cancellation is checked per item so disposal stops normal processing promptly;
                // anything still queued falls through to the leftover pass.
                while (
                    !this.disposeToken.IsCancellationRequested &&
                    this.channel.Reader.TryRead(out var currentItem))
                {
                    try
                    {
                        // The reader is passed in so a strategy can pull further items itself; the
                        // merging strategy consumes several items in one call.
                        await this.strategy.ProcessAsync(
                            currentItem,
                            this.channel.Reader,
                            this.disposeToken.Token).ConfigureAwait(false);
                    }
                    catch (Exception exception)
                    {
                        this.logger.LogError(exception, "Channel manager was unable to process item <{item}>, passed to strategy <{strategy}>", currentItem, this.strategy);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            this.logger.LogError(ex, "Unexpected exception during processing of items in channel manager with strategy <{strategy}>", this.strategy);
        }

        // Runs after the loop on every exit path, including an unexpected exception, so queued
        // items are always offered to the leftover handler.
        await ProcessLeftoverItemsAsync().ConfigureAwait(false);
    }

    private async ValueTask ProcessLeftoverItemsAsync()
    {
        var leftover = new List<TItem>();
        // Only items already in the channel are collected; the writer is completed before
        // cancellation in DisposeAsync, so no more can arrive here.
        while (this.channel.Reader.TryRead(out var leftoverItem))
            leftover.Add(leftoverItem);
        // An empty channel skips the leftover handler entirely, so it is never called with an
        // empty list.
        if (leftover.Count == 0)
            return;

        try
        {
            await this.strategy.ProcessLeftoverAsync(leftover).ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            this.logger.LogError(exception, "Channel manager was unable to process leftover items <{item}> passed to strategy <{strategy}>", leftover, this.strategy);
        }
    }

    /// <summary>
    /// Sends the <paramref name="newValue"/> to the channel for further processing.
    /// </summary>
    /// <param name="newValue">The value to be processed.</param>
    public void Enqueue(TItem newValue)
    {
        // Once disposal has begun, Enqueue throws while TryEnqueue returns false instead.
        ObjectDisposedException.ThrowIf(this.disposeToken.IsCancellationRequested, this);

        // An unbounded channel refuses writes only after the writer has been completed, which
        // happens in DisposeAsync.
        if (!this.channel.Writer.TryWrite(newValue))
            throw new InvalidOperationException("Unable to enqueue item into channel manager");
    }

    /// <summary>
    /// Try enqueue specified item.
    /// </summary>
    /// <param name="newValue">New value.</param>
    public bool TryEnqueue(TItem newValue)
    {
        return !this.disposeToken.IsCancellationRequested && this.channel.Writer.TryWrite(newValue);
    }

    private async Task AwaitForChannelToCompleteProcessingAsync()
    {
        try
        {
            var timeoutDuration = TimeSpan.FromSeconds(10);
            var timeout = Task.Delay(timeoutDuration);

            // Reader.Completion completes only when the channel is empty after the writer is
            // completed, so both conditions mean every item was taken out.
            var process = Task.WhenAll(this.task, this.channel.Reader.Completion);
            var result = await Task.WhenAny(timeout, process).ConfigureAwait(false);
            if (result == timeout)
                this.logger.LogError("Channel manager with strategy <{strategy}> is hanging for more than <{timeout}>", this.strategy, timeoutDuration);
        }
        catch (Exception exception)
        {
            this.logger.LogError(exception, "Stopping channel manager with strategy <{strategy}> raised an exception", this.strategy);
        }
    }

    /// <inheritdoc/>
    public async ValueTask DisposeAsync()
    {
        GC.SuppressFinalize(this);
        // Completing the writer first makes later writes fail and lets WaitToReadAsync finish once
        // the channel is drained.
        this.channel.Writer.Complete();
        // Cancelling signals the running handler and stops the loops; items not yet handled go to
        // the leftover pass.
        await this.disposeToken.CancelAsync();
        // Waits at most ten seconds; on timeout an error is logged and disposal continues without
        // waiting further.
        await AwaitForChannelToCompleteProcessingAsync();
        // The token source is disposed even if the background task is still running after the
        // timeout.
        this.disposeToken.Dispose();
    }
}

/// <summary>
/// Helper methods for <see cref="ChannelManager{TItem}"/>'s initialization.
/// </summary>
public static class ChannelManager
{
    /// <summary>
    /// Creates an instance of <see cref="ChannelManager{TItem}"/> with a <see cref="SingleElementWithValueTaskStrategy{TItem}"/>.
    /// </summary>
    /// <typeparam name="TItem">The type of the processing item type.</typeparam>
    /// <param name="handler">
    ///   The handler will be called for each processing element, returned by the channel's reader.
    ///   If two or more sequential elements are considered equal (by <paramref name="comparator"/>), they are combined,
    ///   and the processing handler will be called for the last one (newest) in this block.
    /// </param>
    /// <param name="logger">Logger.</param>
    /// <param name="leftoverHandler">
    ///   Used at the disposal time of the <see cref="ChannelManager{TItem}"/> to handle possible unprocessed events
    ///   (that's why <see cref="CancellationToken"/> is not supported there).
    ///   By default, calls an empty method.
    /// </param>
    /// <param name="comparator">
    ///    Item comparator. By default, each element is considered unique.
    ///   If two or more sequential elements are considered equal, they are combined,
    ///   and the processing handler will be called for the last one (newest) in this block.
    /// </param>
    public static ChannelManager<TItem> Build<TItem>(
        Func<TItem, CancellationToken, ValueTask> handler,
        ILogger logger,
        Func<IEnumerable<TItem>, ValueTask> leftoverHandler = null,
        Func<TItem, TItem, bool> comparator = null)
    {
        ArgumentNullException.ThrowIfNull(handler, nameof(handler));
        ArgumentNullException.ThrowIfNull(logger, nameof(logger));

        return new ChannelManager<TItem>(
            new SingleElementWithValueTaskStrategy<TItem>(
                    handler, logger, leftoverHandler, comparator),
                 logger);
    }

    /// <summary>
    /// Creates an instance of <see cref="ChannelManager{TItem}"/> with an <see cref="AwaitableItem{TItem,TResult}"/>.
    /// </summary>
    /// <typeparam name="TItem">The type of the processing item type.</typeparam>
    /// <typeparam name="TResult">The type of the processing result type.</typeparam>
    /// <param name="handler">
    ///   The handler will be called for each processing element, returned by the channel's reader.
    /// </param>
    /// <param name="logger">Logger.</param>
    /// <param name="leftoverHandler">
    ///   Used at the disposal time of the <see cref="ChannelManager{TItem}"/> to handle possible unprocessed events
    ///   (that's why <see cref="CancellationToken"/> is not supported there).
    ///   By default, unprocessed items are canceled.
    /// </param>
    /// <returns>The instance of <see cref="ChannelManager{TItem}"/>.</returns>
    public static ChannelManager<AwaitableItem<TItem, TResult>> BuildAwaitable<TItem, TResult>(
        Func<TItem, CancellationToken, ValueTask<TResult>> handler,
        ILogger logger,
        Func<TItem, ValueTask<TResult>> leftoverHandler = null)
    {
        ArgumentNullException.ThrowIfNull(handler, nameof(handler));
        ArgumentNullException.ThrowIfNull(logger, nameof(logger));

        return new ChannelManager<AwaitableItem<TItem, TResult>>(
            new AwaitableSingleElementStrategy<TItem, TResult>(
                    handler, logger, leftoverHandler),
                 logger);
    }

    /// <summary>
    /// Enqueue item, returns immediately, no awaiting.
    /// </summary>
    public static void Enqueue<TItem, TResult>(this ChannelManager<AwaitableItem<TItem, TResult>> channel, TItem item)
    {
        ArgumentNullException.ThrowIfNull(channel, nameof(channel));
        // Null items are rejected here as well, although the item type is unconstrained.
        ArgumentNullException.ThrowIfNull(item, nameof(item));

        // Null completion sources mark the item as fire-and-forget: the strategy neither claims
        // nor reports its result.
        var value = new AwaitableItem<TItem, TResult>
        {
            Completion = null,
            ProcessingStarted = null,
            Item = item,
            CancellationToken = CancellationToken.None,
        };

        channel.Enqueue(value);
    }

    /// <summary>
    /// Enqueue item, visible for processing, await processing. Returns result of processing.
    /// </summary>
    public static async Task<TResult> EnqueueAndAwaitAsync<TItem, TResult>(this ChannelManager<AwaitableItem<TItem, TResult>> channel, TItem item, CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(channel, nameof(channel));
        ArgumentNullException.ThrowIfNull(item, nameof(item));

        // Continuations run asynchronously so a caller resuming after TrySetResult cannot run
        // inline on the single reader loop and stall it.
        var completionSourceOptions = TaskCreationOptions.RunContinuationsAsynchronously;
        var completion = new TaskCompletionSource<TResult>(completionSourceOptions);
        var processingSource = new TaskCompletionSource(completionSourceOptions);
        var value = new AwaitableItem<TItem, TResult>
        {
            Completion = completion,
            ProcessingStarted = processingSource,
            Item = item,
            CancellationToken = cancellationToken,
        };

        channel.Enqueue(value);

        // The registration lives only until processing starts; once the strategy has claimed the
        // item, a later cancellation reaches the handler only through the linked token and no
        // longer cancels the item outright.
        using (cancellationToken.Register(value.CancelProcessing))
        {
            // The first cancellation, or the strategy's TrySetResult, settles this source;
            // whichever comes second loses, so an item is either claimed by the strategy or
            // cancelled, never both.
            await processingSource.Task.ConfigureAwait(false);
        }

        // Awaited outside the registration so the result, exception or cancellation comes from the
        // strategy once it has claimed the item.
        return await completion.Task.ConfigureAwait(false);
    }
}

/// <summary>
/// The implementation of the <see cref="IChannelManageStrategy{TItem}"/> that performs awaiting handling of each element processing.
/// </summary>
/// <typeparam name="TItem">The type of the processing element.</typeparam>
/// <typeparam name="TResult">The type of result of processing element.</typeparam>
/// <param name="handler">
///   The handler will be called for each processing element, returned by the channel's reader.
/// </param>
/// <param name="logger">Logger.</param>
/// <param name="leftoverHandler">
///   Used at the disposal time of the <see cref="ChannelManager{TItem}"/> to handle possible unprocessed events
///   (that's why <see cref="CancellationToken"/> is not supported there).
///   By default, unprocessed items are canceled.
/// </param>
public class AwaitableSingleElementStrategy<TItem, TResult>(
    Func<TItem, CancellationToken, ValueTask<TResult>> handler,
    ILogger logger,
    Func<TItem, ValueTask<TResult>> leftoverHandler = null) : IChannelManageStrategy<AwaitableItem<TItem, TResult>>
{
    private readonly Func<TItem, CancellationToken, ValueTask<TResult>> handler = handler ?? throw new ArgumentNullException(nameof(handler));
    private readonly ILogger logger = logger ?? throw new ArgumentNullException(nameof(logger));
    private readonly Func<TItem, ValueTask<TResult>> leftoverHandler = leftoverHandler;

    /// <inheritdoc />
    public bool AllowSynchronousContinuations => false;

    /// <inheritdoc />
    public async ValueTask ProcessAsync(
        AwaitableItem<TItem, TResult> currentElement,
        ChannelReader<AwaitableItem<TItem, TResult>> _ = null,
        CancellationToken cancellationToken = default)
    {
        // A null ProcessingStarted means a fire-and-forget item and passes straight through; false
        // means the waiting caller already cancelled it, so the handler is skipped and the
        // completion is cancelled with the caller's token.
        if (currentElement.ProcessingStarted?.TrySetResult() == false)
        {
            currentElement.Completion?.TrySetCanceled(currentElement.CancellationToken);
            return;
        }

        try
        {
            // Linking the manager token with the item's own token lets either disposal or the
            // caller cancel the handler.
            using var combinedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(
                cancellationToken,
                currentElement.CancellationToken);

            // Checked before calling the handler so an item cancelled on either side is not
            // started.
            if (combinedTokenSource.IsCancellationRequested)
            {
                currentElement.Completion?.TrySetCanceled(combinedTokenSource.Token);
                return;
            }

            var result = await this.handler(currentElement.Item, combinedTokenSource.Token).ConfigureAwait(false);
            currentElement.Completion?.TrySetResult(result);
        }
        catch (Exception exception)
        {
            this.logger.LogError(
                exception,
                "Processing of item <{Item}> by strategy <{Strategy}> of channel manager has raised an exception",
                currentElement.Item, this);

            // The exception is both logged and handed to the waiting caller; for fire-and-forget
            // items it is only logged.
            currentElement.Completion?.TrySetException(exception);
        }
    }

    /// <inheritdoc />
    public async ValueTask ProcessLeftoverAsync(
        IEnumerable<AwaitableItem<TItem, TResult>> leftover)
    {
        ArgumentNullException.ThrowIfNull(leftover, nameof(leftover));

        foreach (var item in leftover)
        {
            try
            {
                // Same claim as in ProcessAsync: an item the caller already cancelled is reported
                // as cancelled and not passed to the leftover handler.
                if (item.ProcessingStarted?.TrySetResult() == false)
                {
                    item.Completion?.TrySetCanceled(item.CancellationToken);
                    continue;
                }

                // Without a leftover handler, claimed items are cancelled with no token, so
                // waiting callers see a cancellation instead of hanging.
                if (this.leftoverHandler == null)
                {
                    item.Completion?.TrySetCanceled();
                    continue;
                }

                var result = await this.leftoverHandler(item.Item).ConfigureAwait(false);
                item.Completion?.TrySetResult(result);
            }
            catch (Exception exception)
            {
                this.logger.LogError(
                    exception,
                    "Processing of leftover item <{Item}> by strategy <{Strategy}> of channel manager has raised an exception",
                    item.Item, this);

                item.Completion?.TrySetException(exception);
            }
        }
    }
}

/// <summary>
/// The implementation of the <see cref="IChannelManageStrategy{TItem}"/> that performs awaiting handling of each element processing.
/// If the channel has some "newer" element, awaiting processing of current element is skipped and the next element become "current one".
/// </summary>
/// <typeparam name="TItem">The type of the processing element.</typeparam>
/// <param name="handler">
///   The processing handler will be called for each processing element, returned by the channel's reader.
///   If two or more sequential elements are considered equal (by <paramref name="comparator"/>), they are combined,
///   and the processing <paramref name="handler"/> will be called for the last one (newest) in this block.
/// </param>
/// <param name="logger">Logger.</param>
/// <param name="leftoverHandler">
///   Used at the disposal time of the <see cref="ChannelManager{TItem}"/> to handle possible unprocessed events
///   (that's why <see cref="CancellationToken"/> is not supported there).
///   By default, calls an empty method.
/// </param>
/// <param name="comparator">
///    Item comparator. By default, each element is considered unique.
///    If two or more sequential elements are considered equal, they are combined,
///    and the processing handler will be called for the last one (newest) in this block.
/// </param>
public class SingleElementWithValueTaskStrategy<TItem>(
    Func<TItem, CancellationToken, ValueTask> handler,
    ILogger logger,
    Func<IEnumerable<TItem>, ValueTask> leftoverHandler = null,
    Func<TItem, TItem, bool> comparator = null
) : IChannelManageStrategy<TItem>
{
    private readonly Func<TItem, CancellationToken, ValueTask> handler = handler ?? throw new ArgumentNullException(nameof(handler));
    private readonly ILogger logger = logger ?? throw new ArgumentNullException(nameof(logger));
    /// <summary>
    /// The default leftover handler discards leftover items without processing them.
    /// </summary>
    private readonly Func<IEnumerable<TItem>, ValueTask> leftoverHandler = leftoverHandler ?? DiscardLeftoverAsync;
    /// <summary>
    /// The default comparator treats every pair as different, so no items are merged.
    /// </summary>
    private readonly Func<TItem, TItem, bool> comparator = comparator ?? AllAreDifferent;


    private static bool AllAreDifferent(TItem left, TItem right)
    {
        return false;
    }

    private static ValueTask DiscardLeftoverAsync(IEnumerable<TItem> _)
    {
        return ValueTask.CompletedTask;
    }

    private bool AreEqual(TItem left, TItem right)
    {
        try
        {
            return this.comparator(left, right);
        }
        catch (Exception exception)
        {
            this.logger.LogError(exception, "Unable to compare items <{left}> and <{right}>", left, right);
            return false;
        }
    }

    /// <inheritdoc />
    public bool AllowSynchronousContinuations => false;

    /// <inheritdoc />
    public async ValueTask ProcessAsync(
        TItem currentItem,
        ChannelReader<TItem> channel,
        CancellationToken cancellationToken)
    {
        // Null items throw here, and ChannelManager logs the failure and drops the item.
        ArgumentNullException.ThrowIfNull(currentItem, nameof(currentItem));
        ArgumentNullException.ThrowIfNull(channel, nameof(channel));

        // Drains whatever is already queued without waiting; each item that differs from its
        // successor is handled, so with items A, A, B queued behind A the handler sees only the
        // last A and then B.
        while (
            !cancellationToken.IsCancellationRequested &&
            channel.TryRead(out var nextItem))
        {
            // A comparator that throws is treated as "different", so both items are handled rather
            // than one being dropped.
            if (!AreEqual(currentItem, nextItem))
            {
                try
                {
                    await this.handler(currentItem, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    this.logger.LogError(exception, "Unable to process item <{item}> by strategy <{strategy}>", currentItem, this);
                }
            }
            // The newer item replaces the current one even when equal, so the handler always
            // receives the newest of a run of equal items.
            currentItem = nextItem;
        }
        // The final item of the drained run is always handled, even when cancellation stopped the
        // drain early.
        await this.handler(currentItem, cancellationToken).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public ValueTask ProcessLeftoverAsync(IEnumerable<TItem> leftover)
    {
        ArgumentNullException.ThrowIfNull(leftover, nameof(leftover));

        return this.leftoverHandler(leftover);
    }
}

/// <summary>
/// Provides set of method intended to simplify work with multiple collection of items.
/// </summary>
public static class CollectionHelpers
{
    /// <summary>
    ///   Compares collection and returns new values removed, added and updated while comparing.
    ///   Both of collections is required to have same <see cref="Type"/> of item and cannot contain duplicated keys.
    /// <param name="currentData">Collection of existed items.</param>
    /// <param name="updatedData">Collection of updated items.</param>
    /// <param name="keySelector">Item id filter.</param>
    /// <typeparam name="T">Item <see cref="Type"/>.</typeparam>
    /// <typeparam name="TKey">Item key <see cref="Type"/>.</typeparam>
    /// <returns>Three collection of updated items.</returns>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="currentData"/> is <see langword="null"/>.
    /// ---
    /// <paramref name="updatedData"/> is <see langword="null"/>.
    /// ---
    /// <paramref name="keySelector"/> is <see langword="null"/>.
    /// </exception>
    /// </summary>
    public static ComparationResult<T, T> GetDifferenceWith<T, TKey>(
            this IEnumerable<T> currentData,
            IEnumerable<T> updatedData,
            Func<T, TKey> keySelector)
    {
        if (currentData == null)
            throw new ArgumentNullException(nameof(currentData));

        if (updatedData == null)
            throw new ArgumentNullException(nameof(updatedData));

        if (keySelector == null)
            throw new ArgumentNullException(nameof(keySelector));

        // The same selector is used for both sides since both collections share the item type.
        return GetDifferenceWith(currentData, updatedData, keySelector, keySelector);
    }

    /// <summary>
    /// Useful for long lists.
    /// </summary>
    public static ComparationResult<long, long> GetDifferenceWith(
            this IEnumerable<long> currentData,
            IEnumerable<long> updatedData)
    {
        if (currentData == null)
            throw new ArgumentNullException(nameof(currentData));

        if (updatedData == null)
            throw new ArgumentNullException(nameof(updatedData));

        return GetDifferenceWith(
            currentData,
            updatedData,
            x => x,
            x => x);
    }

    /// <summary>
    ///   Compares dictionary - key and values. Returns new values in the <param name="updatedData"/> presented
    ///   as an array of tuples - as existed item from the <param name="currentData"/> and updated item.
    ///   Returns new added to it items as separated array and a deleted items also as separated array.
    /// <param name="currentData">Dictionary of existed items.</param>
    /// <param name="updatedData">Dictionary of updated items.</param>
    /// <typeparam name="TExisted">Item <see cref="Type"/> of <paramref name="currentData"/>.</typeparam>
    /// <typeparam name="TUpdated">Item <see cref="Type"/> of <paramref name="updatedData"/>.</typeparam>
    /// <typeparam name="TKey">Dictionary item key <see cref="Type"/>.</typeparam>
    /// <returns>Comparison result.</returns>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="currentData"/> is <see langword="null"/>.
    /// ---
    /// <paramref name="updatedData"/> is <see langword="null"/>.
    /// </exception>
    /// </summary>
    public static ComparationResult<TExisted, TUpdated> GetDifferenceWith<TExisted, TUpdated, TKey>(
            this IDictionary<TKey, TExisted> currentData,
            IDictionary<TKey, TUpdated> updatedData)
    {
        if (currentData == null)
            throw new ArgumentNullException(nameof(currentData));

        if (updatedData == null)
            throw new ArgumentNullException(nameof(updatedData));

        // A copy is taken so removing matched keys leaves the caller's dictionary untouched; what
        // remains afterwards is the removed set.
        var current = new Dictionary<TKey, TExisted>(currentData);
        var existed = new List<(TExisted, TUpdated)>();
        var added = new List<TUpdated>();
        foreach (var item in updatedData)
        {
            if (current.TryGetValue(item.Key, out var value))
            {
                // Removing matched keys leaves only keys absent from updatedData, which become
                // Removed. Example: current {1,2}, updated {2,3} gives Removed [1], Added [3],
                // Updated [(2,2)].
                current.Remove(item.Key);
                existed.Add((value, item.Value));
            }
            else
            {
                added.Add(item.Value);
            }
        }

        // Values is a live view of the copy; the ComparationResult constructor snapshots it with
        // ToArray.
        var deleted = current.Values;

        return new ComparationResult<TExisted, TUpdated>(deleted, added, existed);
    }

    /// <summary>
    /// Processes every element of provided collection with desired action.
    /// <param name="source">Collection of items presented as <see cref="IEnumerable{T}"/>.</param>
    /// <param name="action">Action, that will be done for whether <see cref="IEnumerator{T}"/>.</param>
    /// <typeparam name="T"></typeparam>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="source"/> is <see langword="null"/>.
    /// ---
    /// <paramref name="action"/> is <see langword="null"/>.
    /// </exception>
    /// </summary>
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        if (source == null)
            throw new ArgumentNullException(nameof(source));

        if (action == null)
            throw new ArgumentNullException(nameof(action));

        foreach (var item in source)
            action(item);
    }

    /// <summary>
    ///   Compares collection and returns new values removed, added and updated while comparing.
    /// <param name="currentData">Collection of existed items.</param>
    /// <param name="updatedData">Collection of updated items.</param>
    /// <param name="existedKeySelector">Item id filter.</param>
    /// <param name="updatedKeySelector">Item id filter.</param>
    /// <typeparam name="TExisted">Item <see cref="Type"/> of <paramref name="currentData"/>.</typeparam>
    /// <typeparam name="TUpdated">Item <see cref="Type"/> of <paramref name="updatedData"/>.</typeparam>
    /// <typeparam name="TKey">Item key <see cref="Type"/>.</typeparam>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="currentData"/> is <see langword="null"/>.
    /// ---
    /// <paramref name="updatedData"/> is <see langword="null"/>.
    /// ---
    /// <paramref name="existedKeySelector"/> is <see langword="null"/>.
    /// ---
    /// <paramref name="updatedKeySelector"/> is <see langword="null"/>.
    /// </exception>
    /// </summary>
    public static ComparationResult<TExisted, TUpdated> GetDifferenceWith<TExisted, TUpdated, TKey>(
            this IEnumerable<TExisted> currentData,
            IEnumerable<TUpdated> updatedData,
            Func<TExisted, TKey> existedKeySelector,
            Func<TUpdated, TKey> updatedKeySelector)
    {
        if (currentData == null)
            throw new ArgumentNullException(nameof(currentData));

        if (updatedData == null)
            throw new ArgumentNullException(nameof(updatedData));

        if (existedKeySelector == null)
            throw new ArgumentNullException(nameof(existedKeySelector));

        if (updatedKeySelector == null)
            throw new ArgumentNullException(nameof(updatedKeySelector));

        // Grouping by key before building the dictionary lets GetSingle report a duplicate key
        // with the collection name instead of a generic dictionary error.
        var existed = currentData
        .GroupBy(existedKeySelector)
        .ToDictionary(
            x => x.Key,
            x => GetSingle(x, "source")
        );

        var updated = updatedData
            .GroupBy(updatedKeySelector)
            .ToDictionary(
                x => x.Key,
                x => GetSingle(x, "updated")
            );

        return GetDifferenceWith(existed, updated);
    }

    private static TUpdated GetSingle<TUpdated, TKey>(IGrouping<TKey, TUpdated> x, string collectionName)
    {
        using var e = x.GetEnumerator();
        // A group produced by GroupBy always has at least one element, so the first MoveNext
        // always succeeds.
        e.MoveNext();
        var result = e.Current;
        // A second element means the key occurs twice, which throws instead of keeping either
        // item.
        var detected = e.MoveNext();
        return detected
            ? throw new InvalidOperationException($"Detected duplicate key '{x.Key}' in {collectionName} collection")
            : result;
    }

    /// <summary>
    /// Adds all specified <paramref name="newValue"/> items to the end of the collection.
    /// </summary>
    /// <typeparam name="T">The type of an elements.</typeparam>
    /// <param name="target">The target list.</param>
    /// <param name="newValue">The items to add.</param>
    /// <exception cref="ArgumentNullException">When <paramref name="target"/> is <see langword="null"/>.</exception>
    public static void Add<T>(this IList<T> target, params T[] newValue)
    {
        if (target == null)
            throw new ArgumentNullException(nameof(target));
        // A null params array, for example from an explicit null argument, is treated as no items.
        newValue ??= [];
        foreach (var item in newValue)
            target.Add(item);
    }

    /// <summary>
    /// Adds all specified <paramref name="newValues"/> items to the end of the collection.
    /// </summary>
    /// <typeparam name="T">The type of an elements.</typeparam>
    /// <param name="target">The target list.</param>
    /// <param name="newValues">The items to add.</param>
    /// <exception cref="ArgumentNullException">When <paramref name="target"/> or <paramref name="newValues"/> is <see langword="null"/>.</exception>
    public static void Add<T>(this IList<T> target, IEnumerable<T> newValues)
    {
        if (target == null)
            throw new ArgumentNullException(nameof(target));
        if (newValues == null)
            throw new ArgumentNullException(nameof(newValues));

        foreach (var item in newValues)
            target.Add(item);
    }

    /// <summary>
    /// Check enumerable has duplicates.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    /// <param name="enumerable">Enumerable has duplicates.</param>
    /// <returns> <see langword="true"/> if <paramref name="enumerable"/> has duplicates, otherwise <see langword="false"/>. </returns>
    /// <exception cref="ArgumentNullException">When <paramref name="enumerable"/> is <see langword="null"/>.</exception>
    public static bool ContainsDuplicates<T>(this IEnumerable<T> enumerable)
    {
        if (enumerable == null)
            throw new ArgumentNullException(nameof(enumerable));
        var knownKeys = new HashSet<T>();
        // Any stops at the first repeat, so enumeration ends early; null items and equality follow
        // HashSet's default comparer for T.
        return enumerable.Any(item => !knownKeys.Add(item));
    }

    /// <summary>
    /// Difference between items.
    /// </summary>
    /// <typeparam name="TExisted">Type of existed item.</typeparam>
    /// <typeparam name="TUpdated">Type of updated item.</typeparam>
    public class ComparationResult<TExisted, TUpdated>
    {
        /// <summary>
        /// Deleted items.
        /// </summary>
        public TExisted[] Removed { get; }

        /// <summary>
        /// New generated items.
        /// </summary>
        public TUpdated[] Added { get; }

        /// <summary>
        /// Updated items.
        /// </summary>
        public (TExisted, TUpdated)[] Updated { get; }

        /// <see langword="ctor"/>
        public ComparationResult(IEnumerable<TExisted> removed, IEnumerable<TUpdated> added,
            IEnumerable<(TExisted, TUpdated)> existed)
        {
            // Each input is copied into an array so the result does not change when the source
            // collections later do.
            Removed = (removed ?? throw new ArgumentNullException(nameof(removed))).ToArray();
            Added = (added ?? throw new ArgumentNullException(nameof(added))).ToArray();
            Updated = (existed ?? throw new ArgumentNullException(nameof(existed))).ToArray();
        }
    }
}
