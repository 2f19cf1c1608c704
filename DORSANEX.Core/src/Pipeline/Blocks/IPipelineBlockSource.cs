using System;

namespace DORSANEX.Core.Pipeline.Blocks;

/// <summary>
/// Represents source part of the pipeline block.
/// </summary>
public interface IPipelineBlockSource<TOutput> : IPipelineEntryPoint
{
    /// <summary>
    /// Links source block's output to any number of target blocks via predicated link and accepts a converter.
    /// Returns IDisposable to unlink.
    /// </summary>
    /// <typeparam name="TTarget">Target block's input type.</typeparam>
    /// <param name="target">Target block.</param>
    /// <param name="predicate">Condition to pass the message from output of this source block.</param>
    /// <param name="map">Converter of output data to input aof target block.</param>
    /// <returns>IDisposable for unlinking.</returns>
    IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Func<TOutput, TTarget> map, Predicate<TOutput> predicate = null);

    /// <summary>
    /// Links source block's output to any number of target blocks via predicated link and accepts a converter.
    /// Returns IDisposable to unlink.
    /// </summary>
    /// <typeparam name="TTarget">Target block's input type.</typeparam>
    /// <param name="target">Target block.</param>
    /// <param name="predicate">Condition to pass the message from output of this source block.</param>
    /// <returns>IDisposable for unlinking.</returns>
    IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Predicate<TOutput> predicate = null)
        where TTarget : TOutput;
}
