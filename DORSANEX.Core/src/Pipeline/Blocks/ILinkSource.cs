using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Core.Pipeline.Blocks;

// Could be accessed only in <see cref="IPipelineBlockTarget{TInput}"/> 
internal interface ILinkSource<TInput>
{
    /// <summary>
    /// Exposes the underlying dataflow source so that links can be attached.
    /// </summary>
    ISourceBlock<AwaitableMessage> Source { get; }
}
