using System;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Builds processors that call an action repeatedly with a pause between calls.
/// </summary>
public interface IProcessorFactory
{
    /// <summary>
    /// Creates an iterator-based processor
    /// </summary>
    /// <param name="name">Name for the processor. Can be used to isolate processors basing on their names and recycle similar dublicates if any</param>
    /// <param name="timeout">Non-negative timeout between action invocations</param>
    /// <param name="action">Iterator action to call on every iteration</param>
    /// <exception cref="ArgumentException">Stop or timeout is missing</exception>
    /// <exception cref="InvalidOperationException">Could not create a processor with these arguments</exception>  
    IProcessor CreateIteratorProcessor(string name, TimeSpan timeout, Action action, Microsoft.Extensions.Logging.ILogger loggerFactory, global::DORSANEX.Core.Logging.LogScope logScope = null);
}
