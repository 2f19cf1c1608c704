/*
 * Stops the pipeline when the runtime stops, blocking the calling thread until the pipeline's
 * asynchronous shutdown finishes.
 */
using DORSANEX.Core;
using DORSANEX.Core.Pipeline;

namespace DORSANEX.Adapter.Core;

public class PipelineLifecycleManager : RuntimeBase
{
	private readonly IPipeline pipeline;

	protected override void InnerStop()
	{
		pipeline.ShutDownAsync().Wait();
	}

	public PipelineLifecycleManager(IPipeline pipeline)
	{
		this.pipeline = pipeline;
	}
}
