/*
 * Exposes the pipeline's entry blocks keyed by Type, each taking object input.
 */
using System;
using DORSANEX.Core.Pipeline.Blocks;
using System.Collections.Generic;

namespace DORSANEX.Core.Pipeline;

public interface IPipelineSetup
{
    IReadOnlyDictionary<Type, IPipelineBlockTarget<object>> EntryPoints { get; }

}
