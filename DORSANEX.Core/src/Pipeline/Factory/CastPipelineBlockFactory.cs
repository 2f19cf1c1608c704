/*
 * Builds transform blocks that downcast each TInput message to TOutput. For TInput Animal and
 * TOutput Dog the block is named "Cast_Animal_to_Dog", and an input that is not a Dog throws
 * InvalidCastException inside the transform delegate.
 */
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Monitor;

namespace DORSANEX.Core.Pipeline.Factory
{
	public class CastPipelineBlockFactory
	{
		private readonly TransformPipelineBlockFactory factory;

		public TransformPipelineBlock<TInput, TOutput> Build<TInput, TOutput>()
			where TOutput : TInput
			=> factory
				.Build<TInput, TOutput>(
					"Cast_" + typeof(TInput).Name + "_to_" + typeof(TOutput).Name,
					x => (TOutput)x
				);

		public CastPipelineBlockFactory(TransformPipelineBlockFactory factory) 
			=> this.factory = factory;
	}
}
