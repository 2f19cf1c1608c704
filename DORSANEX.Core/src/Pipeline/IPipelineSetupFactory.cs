/*
 * Creates the pipeline setup that exposes the entry points.
 */
using DORSANEX.Core.Pipeline.Blocks;

namespace DORSANEX.Core.Pipeline;

public interface IPipelineSetupFactory
{
    IPipelineSetup Build();
}
