using System;
using System.Threading.Tasks;

namespace DORSANEX.Core.Pipeline.Blocks;

/// <summary>
/// Represents target part of the pipeline block.
/// </summary>
/// <typeparam name="TInput">Pipeline block's input type.</typeparam>
public interface IPipelineBlockTarget<TInput> : IPipelineEntryPoint
{
    /// <summary>
    /// Sets link to the source block 
    /// </summary>
    IDisposable SetLink(Link<TInput> link);

    /// <summary>
    /// Posts input without awaiting processing; the returned PipelineResult reports the outcome.
    /// </summary>
    PipelineResult Send(TInput input);

    /// <summary>
    /// Completes when the input has been handled by this block.
    /// </summary>
    Task HandleAsync(TInput input);
}
