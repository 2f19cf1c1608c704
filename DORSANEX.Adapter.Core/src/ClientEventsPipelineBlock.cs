/*
 * Builds the dataflow graph for client events in the constructor. Events entering through a
 * broadcast block fan out to message publishing, indicator storage, the event log, machine
 * statistics and one handler block per event type. Repository commands from the NC program,
 * machine mode and machine state handlers, and from the download-program transaction, meet in a
 * second broadcast. That broadcast publishes them and turns them into metatag commands for the
 * program-processing transaction. The program and subprogram handlers share one download entry
 * point and one processing transaction, and most batching blocks reuse the same count and delay
 * options.
 */
using System.Threading;
using System.Threading.Tasks.Dataflow;
using DORSANEX.Adapter.Core.EventHandlers;
using DORSANEX.Adapter.Core.EventHandlers.Program;
using DORSANEX.Adapter.Core.EventHandlers.Program.Metatags;
using DORSANEX.Adapter.Core.EventHandlers.SubProgram;
using DORSANEX.Adapter.Core.EventSourcing;
using DORSANEX.Adapter.Core.Pipeline;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using DORSANEX.Core.Repository.Commands;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Options;
using Lanlafen.DORSANEX.EventManager;

namespace DORSANEX.Adapter.Core;

public class ClientEventsPipelineBlock : BasePipelineBlock<EventInfo>
{
	private readonly BroadcastPipelineBlock<EventInfo> broadcastEvents;

	protected override IPipelineBlockTarget<EventInfo> Entry => broadcastEvents;

	public ClientEventsPipelineBlock(HostPipelineOptions options,
		PipelineMessageBlockFactory messageFactory,
		BroadcastPipelineBlockFactory broadcast,
		TransformPipelineBlockFactory transform,
		BufferPipelineBlockFactory buffer,
		TransactionPipelineBlockFactory transaction,
		SplittedPilelineBlockFactory splitted,
		ActionPipelineBlockFactory action,
		EventSource eventSource,
		IDateTimeOffsetProvider timeProvider)
	{
		// Shared by the event log, the processing transaction and the mode, state and subprogram
		// blocks; with default options it pairs 3000 messages with a two-second delay.
		var batchOptions = new CumulativeQueueBlockOptions(options.MaxMessagesCountPerTransaction, options.MaxDelayBetweenTransactions);
		broadcastEvents = broadcast.Build<EventInfo>("Broadcast events");
		var broadcastRecords = broadcast.Build<IRepositoryCommand>("Broadcast records updates");
		// Receives both events and repository commands, which is why it takes object; handling
		// runs with CancellationToken.None, so it is not cancelled through a token.
		var publishMessage = action.Build<object>("PublishMessage", x => eventSource.HandleAsync(x, CancellationToken.None));
		var eventLogPipelineBlock = new EventLogPipelineBlock(batchOptions, buffer, transaction, publishMessage);
		var storeEventToIndicators = messageFactory.ForMessage<EventInfo>().Use<SaveEventToIndicators>();
		// Program downloads use their own batching limits, 50 downloads and two seconds by
		// default, instead of batchOptions.
		var downloadProgramTransaction = transaction.Build("Store download program", new CumulativeQueueBlockOptions(options.MaxProgramDownloadsPerTransaction, options.MaxDelayBetweenProgramDownloadTransactions));
		// One entry point is handed to both the NC program and the subprogram blocks, so downloads
		// from both go into the same transaction.
		var storeDownloadedProgramsEntryPoint = downloadProgramTransaction.AddEntryPoint<DownloadedProgramToStore[], StoreDownloadedProgramsState, StoreDownloadedPrograms>();
		var programProcessingTransaction = transaction.Build("Processing program", batchOptions);
		var createMetatagBlock = messageFactory.ForMessage<Add<DownloadProgramRecordDto>>().WithResult<AddMetatagToProgramRecordCommand>().Use<CreateMetatag>();
		var createMetatagEntryPoint = programProcessingTransaction.AddEntryPoint<AddMetatagToProgramRecordCommand, ProcessingProgramEventState, AddMetatagToProgramRecord>();
		var machineStatisticsPipelineBlock = new MachineStatisticsPipelineBlock(programProcessingTransaction, options, timeProvider);
		broadcastEvents.LinkTo(publishMessage);
		broadcastEvents.LinkTo(storeEventToIndicators);
		// SharedEventInfo events still reach publishing, indicators and statistics but are kept
		// out of the event log.
		broadcastEvents.LinkTo(eventLogPipelineBlock, x => !(x is SharedEventInfo));
		broadcastEvents.LinkTo(machineStatisticsPipelineBlock);
		HandleEvent<NCProgramEventInfo>(broadcastEvents, broadcastRecords,
			new NcProgramPipelineBlock(options, messageFactory, broadcast, transform, splitted, storeDownloadedProgramsEntryPoint, programProcessingTransaction));
		HandleEvent<MachineModeEventInfo>(broadcastEvents, broadcastRecords, new MachineModePipelineBlock(transaction, batchOptions));
		HandleEvent<MachineStateEventInfo>(broadcastEvents, broadcastRecords, new MachineStatePipelineBlock(transaction, messageFactory, broadcast, batchOptions));
		HandleEvent<MagazinePlaceEventInfo>(broadcastEvents, new MagazinePlacePipelineBlock(messageFactory));
		HandleEvent<MagazineEventInfo>(broadcastEvents, new MagazinePipelineBlock(messageFactory));
		HandleEvent<ActiveToolEventInfo>(broadcastEvents, new ActiveToolPipelineBlock(messageFactory));
		HandleEvent<NCSubProgramEventInfo>(broadcastEvents,
			new NcSubProgramPipelineBlock(broadcastRecords, transaction, messageFactory, splitted, storeDownloadedProgramsEntryPoint, batchOptions));
		// Commands produced by the download transaction rejoin the record broadcast, so they are
		// also published and passed to CreateMetatag.
		downloadProgramTransaction.LinkTo(broadcastRecords);
		broadcastRecords.LinkTo(publishMessage);
		broadcastRecords.LinkTo(createMetatagBlock);
		// Metatag commands derived from record updates are stored through
		// programProcessingTransaction, the same transaction the NC program and statistics blocks
		// use.
		createMetatagBlock.LinkTo(createMetatagEntryPoint);
	}

	private void HandleEvent<TEntryMessage>(IPipelineBlockSource<EventInfo> source, IPipelineBlockTarget<IRepositoryCommand> target,
		BasePipelineBlock<TEntryMessage, IRepositoryCommand> block) where TEntryMessage : EventInfo
	{
		source.LinkTo(block);
		block.LinkTo(target);
	}

	private void HandleEvent<TEntryMessage>(IPipelineBlockSource<EventInfo> source, BasePipelineBlock<TEntryMessage> block)
		where TEntryMessage : EventInfo
	{
		source.LinkTo(block);
	}

	/// <summary>
	/// Links only the entry; unlike the first overload, it connects no output to a record target.
	/// </summary>
	private void HandleEvent<TEntryMessage>(IPipelineBlockSource<EventInfo> source, BasePipelineBlock<TEntryMessage, IRepositoryCommand> block)
		where TEntryMessage : EventInfo
	{
		source.LinkTo(block);
	}
}
