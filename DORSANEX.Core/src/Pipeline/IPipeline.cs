using System.Threading.Tasks;

namespace DORSANEX.Core.Pipeline;

/// <summary>
/// Provides with available message handlers. Not thread available.
/// </summary>
public interface IPipeline
{
    /// <summary>
    /// Accepts id asynchronyously
    /// </summary>
    /// <param name="message">Message to process. Could be null.</param>
    /// <typeparam name="TMessage">Type of a message.</typeparam>
    Task HandleAsync<TMessage>(TMessage message);

    /// <summary>
    /// Accepts id synchronyously
    /// </summary>
    /// <param name="message">Message to process. Could be null.</param>
    /// <typeparam name="TMessage">Type of a message.</typeparam>
    void Send<TMessage>(TMessage message);

    /// <summary>
    /// Waits pipeline to process remaining messages.
    /// </summary>
    Task ShutDownAsync();
}
