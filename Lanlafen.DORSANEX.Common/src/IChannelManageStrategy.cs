using System.Collections.Generic;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Interface of strategy for working with channel
/// </summary>
/// <typeparam name="TItem">Type of item contained in the channel</typeparam>
public interface IChannelManageStrategy<TItem>
{
    /// <summary>
    /// Whether synchronous continuations are allowed for the channel.
    /// </summary>
    bool AllowSynchronousContinuations { get; }

    /// <summary>
    /// Invokes asynchronous callback for processing a channel item.
    /// </summary>
    /// <param name="currentElement"> Item to process.</param>
    /// <param name="channel">The reader from the channel responsible for reading it</param>
    /// <param name="cancellationToken">Cancellation token to stop the processing task</param>
    /// <returns>
    /// A <see cref="ValueTask"/> that completes when the element is processed.
    /// </returns>
    ValueTask ProcessAsync(TItem currentElement, ChannelReader<TItem> channel, CancellationToken cancellationToken);

    /// <summary>
    ///  The task responsible for handling the situation with remaining tasks in the channel.
    /// </summary>
    /// <param name="leftover">The content left in the channel.</param>
    /// <returns>
    /// A <see cref="ValueTask"/> that completes when the leftovers are processed.
    /// </returns>
    ValueTask ProcessLeftoverAsync(IEnumerable<TItem> leftover);
}
