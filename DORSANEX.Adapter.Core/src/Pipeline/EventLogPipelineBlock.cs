/*
 * Logs incoming events through one transaction. A named buffer receives every EventInfo and feeds
 * two entry points: MessageEventLogger with MessageEventsState, and BasicEventLogger with
 * EventLoggerState. The transaction's repository commands are linked to a null block and, when
 * they add or update a MessageEventDto, also to the injected notification target.
 */
using DORSANEX.Core.Pipeline;
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Repository.Commands;
using DORSANEX.Adapter.Dto;
using Lanlafen.DORSANEX.EventManager;
using DORSANEX.Adapter.Core.EventHandlers.MachineState;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Tests.Core.Pipeline;
using Microsoft.Extensions.DependencyInjection;
using DORSANEX.Adapter.Core.EventLogging;
using DORSANEX.Adapter.Domain.RepositoryCommands;

namespace DORSANEX.Adapter.Core.Pipeline
{
    public class EventLogPipelineBlock: BasePipelineBlock<EventInfo>
    {
        private readonly BufferPipelineBlock<EventInfo> entry;

        public EventLogPipelineBlock(CumulativeQueueBlockOptions options, BufferPipelineBlockFactory buffer,
            TransactionPipelineBlockFactory transactionFactory, IPipelineBlockTarget<object> notification)
        {
            entry = buffer.Build<EventInfo>("EventLogEntry");

            var transaction = transactionFactory.Build("EventLogPipeline", options);
            var messageLogger = transaction.AddEntryPoint<MessageEventInfo, MessageEventsState, MessageEventLogger>();
            var eventLogger = transaction.AddEntryPoint<EventInfo, EventLoggerState, BasicEventLogger>();
            // The link to the message logger has no filter of its own.
            entry.LinkTo(messageLogger);
            // The filter keeps MessageEventInfo and SharedEventInfo instances away from
            // BasicEventLogger, and offers every other EventInfo to it.
            entry.LinkTo(eventLogger, x => x is not MessageEventInfo and not SharedEventInfo);
            transaction.LinkTo(new NullPipelineBlock<IRepositoryCommand>());
            transaction.LinkTo(notification, x => 
                x is Add<MessageEventDto> or Update<MessageEventDto>);
        }

        protected override IPipelineBlockTarget<EventInfo> Entry => entry;
    }
}
