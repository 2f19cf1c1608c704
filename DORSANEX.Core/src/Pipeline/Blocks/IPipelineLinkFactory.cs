using System;
using DORSANEX.Core.Pipeline.Monitor;
using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Core.Pipeline.Blocks;

/// <summary>
/// Builds links between dataflow sources and pipeline targets.
/// </summary>
public interface IPipelineLinkFactory
{
    /// <summary>
    /// The predicate filters which awaitable messages go through the link; the block info factory
    /// describes the block for monitoring.
    /// </summary>
    Link<TInput> Build<TInput>(ISourceBlock<AwaitableMessage> source, Func<object, BlockInfo> blockInfoFactory, Predicate<AwaitableMessage> predicate);
    /// <summary>
    /// Builds a link with no predicate or block info.
    /// </summary>
    Link<TInput> Build<TInput>(ISourceBlock<AwaitableMessage> source);

    /// <summary>
    /// Creates a safe predicate, which doesn't throw exception in case of fail.
    /// </summary>
    /// <param name="predicate">Not safe predicate.</param>
    /// <typeparam name="TInput">Type of input data.</typeparam>
    /// <returns>Safe predicate.</returns>
    Predicate<TInput> SafePredicate<TInput>(Predicate<TInput> predicate, Func<object, BlockInfo> blockInfoFactory);
}
