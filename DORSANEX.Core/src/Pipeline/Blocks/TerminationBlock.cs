/*
 * Dataflow target that ends messages. Each offered message goes to an action block, which
 * completes it and reports it to the monitor as terminated, with block info built from its data.
 * Completion, Complete, Fault and OfferMessage all forward to that action block.
 */
using DORSANEX.Core.Pipeline.Monitor;
using System;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Core.Pipeline.Blocks
{
    public class TerminationBlock : ITargetBlock<AwaitableMessage>
    {
        private readonly ActionBlock<AwaitableMessage> block;
        private readonly IPipelineMonitor monitor;
        private readonly Func<object, BlockInfo> infoBuilder;

        public TerminationBlock(IPipelineMonitor monitor, Func<object, BlockInfo> infoBuilder)
        {
            this.monitor = monitor;
            this.infoBuilder = infoBuilder;
            block = new ActionBlock<AwaitableMessage>(Handle, new ExecutionDataflowBlockOptions { EnsureOrdered = false });
        }

        private void Handle(AwaitableMessage message)
        {
            if (message == null)
            {
                return;
            }
            // The message is completed before the monitor call, and a message with null data is
            // completed without being reported.
            message.Complete();

            if (message.Data != null)
            {
                monitor.MessageTerminated(infoBuilder(message.Data));
            }
        }

        public Task Completion => block.Completion;

        public void Complete()
        {
            block.Complete();
        }

        public void Fault(Exception exception)
        {
            ((IDataflowBlock)block).Fault(exception);
        }

        public DataflowMessageStatus OfferMessage(DataflowMessageHeader messageHeader, AwaitableMessage messageValue, ISourceBlock<AwaitableMessage> source, bool consumeToAccept)
        {
            return ((ITargetBlock<AwaitableMessage>)block).OfferMessage(messageHeader, messageValue, source, consumeToAccept);
        }
    }
}
