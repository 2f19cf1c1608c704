/*
 * Base for named pipeline blocks; Info packages the block, its name, its optional group and a
 * message into a BlockInfo.
 */
namespace DORSANEX.Core.Pipeline.Blocks;

using System;
using DORSANEX.Core.Pipeline.Monitor;

public abstract class PipelineBlock
{
    private readonly string name;
    private readonly string? group;

    internal PipelineBlock(string name, string? group = null)
    {
        // A null or empty name is rejected with ArgumentNullException.
        if (string.IsNullOrEmpty(name))
            throw new ArgumentNullException(nameof(name));

        this.name = name;
        this.group = group;
    }

    protected BlockInfo Info(object message)
    {
        return new BlockInfo(this, name, message, group);
    }
}
