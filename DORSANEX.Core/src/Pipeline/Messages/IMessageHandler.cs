using System.Threading.Tasks;

namespace DORSANEX.Core.Pipeline.Messages;
/// <summary>
/// Handles a message with no result.
/// </summary>
public interface IMessageHandler<TMessage>
{
    /// <summary>
    /// Asynchronyously handles message content.
    /// </summary>
    /// <param name="message">Message to process.</param>
    Task HandleAsync(TMessage message);
}

/// <summary>
/// Handles a message and produces a result for the next block.
/// </summary>
public interface IMessageHandler<TMessage, TResult>
{
    /// <summary>
    /// Asynchronyously handles message content.
    /// </summary>
    /// <param name="message">Message to process.</param>
    Task<TResult> HandleAsync(TMessage message);
}

/// <summary>
/// Handles a message using a caller-supplied state object.
/// </summary>
public interface IMessageHandler<TMessage, TResult, TState>
{
    /// <summary>
    /// The state comes from an IMessageHandlerStateFactory.
    /// </summary>
    Task<TResult> HandleAsync(TMessage message, TState state);
}
