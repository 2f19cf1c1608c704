/*
 * Turns server-side contract events into client-side EventManager events. Each incoming event goes
 * to TransformServerEventsToClientEvents, which yields an array. A flatten block splits that array
 * into single events and is exposed as Exit, so callers linking to Exit receive one event per
 * message.
 */
using DORSANEX.Adapter.Core.EventTransform;
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using Microsoft.Extensions.Options;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using EventInfo = Lanlafen.DORSANEX.Contracts.EventInfo;

namespace DORSANEX.Adapter.Core;

public class ServerEventsPipelineBlock : BasePipelineBlock<EventInfo, Lanlafen.DORSANEX.EventManager.EventInfo>
{
	private readonly MessageHandlingBlockWithResult<TransformServerEventsToClientEvents, EventInfo, Lanlafen.DORSANEX.EventManager.EventInfo[]> serverEntryPoint;

	protected override IPipelineBlockTarget<EventInfo> Entry => serverEntryPoint;

	protected override IPipelineBlockSource<Lanlafen.DORSANEX.EventManager.EventInfo> Exit { get; }

	public ServerEventsPipelineBlock(HostPipelineOptions options,
		PipelineMessageBlockFactory messageFactory, TransformManyPipelineBlockFactory transformMany)
	{
		new CumulativeQueueBlockOptions(options.MaxMessagesCountPerTransaction, options.MaxDelayBetweenTransactions);

		serverEntryPoint =
			messageFactory.ForMessage<EventInfo>()
				.WithResult<Lanlafen.DORSANEX.EventManager.EventInfo[]>().Use<TransformServerEventsToClientEvents>();

		var asEventInfo = transformMany.Build<Lanlafen.DORSANEX.EventManager.EventInfo>("Flatten events");
		Exit = asEventInfo;

		// Without this link the transformed arrays would never reach Exit.
		serverEntryPoint.LinkTo(asEventInfo);
	}
}
