/*
 * Pipeline block that passes every message through unchanged and lazily fans messages out to
 * targets chosen by key. The first message with a given key makes the block build a target for
 * that key and link to it with a filter that accepts only messages whose key matches.
 */
namespace DORSANEX.Adapter.Core.EventHandlers.SubProgram;

using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using DORSANEX.Core.Pipeline.Monitor;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Repository.Commands;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.DORSANEX;

public class SplittedPilelineBlock<TInput, TKey>
    : BasePipelineBlock<TInput>
{
    private readonly TransformPipelineBlock<TInput, TInput> entry;
    private Dictionary<TKey, IPipelineBlockTarget<TInput>> entries = [];

    public SplittedPilelineBlock(
        string name,
        Func<TInput, TKey> keyBuilder,
        Func<TKey, IPipelineBlockTarget<TInput>> builder,
        TransformPipelineBlockFactory transform)
    {
        // Messages are returned unchanged; the transform exists only to create routing links as
        // new keys appear.
        this.entry = transform.Build<TInput, TInput>(name, message =>
        {
            var key = keyBuilder(message);
            if (!this.entries.TryGetValue(key, out var target))
            {
                target = builder(key);
                // The filter recomputes the key of each outgoing message, so each target only gets
                // messages whose key equals the one it was built for.
                this.entry.LinkTo(target, v => keyBuilder(v).Equals(key));
                this.entries.Add(key, this.entry);
            }

            return message;
        });
    }

    protected override IPipelineBlockTarget<TInput> Entry => entry;
}
