/*
 * Queues items in an unbounded buffer between two stages. The entry stage reports each accepted
 * message to the monitor, and the exit stage maps messages through a MessageConverter, which also
 * handles every LinkTo call. Messages from Send, HandleAsync or an upstream link all enter the
 * same entry stage. The three stages are linked without completion propagation, and exit results
 * that no link takes go to a null target.
 */
using DORSANEX.Core.Pipeline.Monitor;
using System;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Core.Pipeline.Blocks
{
    public class BufferPipelineBlock<TInput> : PipelineBlock, IPipelineBlockSource<TInput>, IPipelineEntryPoint, IPipelineBlockTarget<TInput>
    {
        private readonly TransformBlock<AwaitableMessage, AwaitableMessage> entryPoint;
        private readonly BufferBlock<AwaitableMessage> buffer;
        private readonly TransformBlock<AwaitableMessage, AwaitableMessage> exitPoint;
        private readonly IPipelineMonitor monitor;
        private readonly IPipelineLinkFactory linkFactory;
        /// <summary>
        /// Built last in the constructor because it needs the finished exit stage. Map reads it for
        /// each message that leaves the buffer.
        /// </summary>
        private MessageConverter<TInput> converter;
        internal BufferPipelineBlock(string name, IPipelineMonitor monitor, IPipelineLinkFactory linkFactory) : base(name, null)
        {
            this.monitor = monitor ?? throw new ArgumentNullException(nameof(monitor));
            this.linkFactory = linkFactory ?? throw new ArgumentNullException(nameof(linkFactory));
            entryPoint = new TransformBlock<AwaitableMessage, AwaitableMessage>(x =>
            {
                this.monitor.MessageAccepted(Info(x.Data));
                return x;
            });
            buffer = new BufferBlock<AwaitableMessage>();
            
            // Every message leaving the buffer goes through Map, so the converter decides what
            // each linked target receives.
            exitPoint = new TransformBlock<AwaitableMessage, AwaitableMessage>(Map);

            entryPoint.LinkTo(buffer);
            buffer.LinkTo(exitPoint);
            // Takes whatever no converter link accepts, so it doesn't stay in the exit stage's
            // output and hold up later messages.
            exitPoint.LinkTo(DataflowBlock.NullTarget<AwaitableMessage>());

            converter = new MessageConverter<TInput>(exitPoint, monitor, linkFactory, Info);
        }

        public AwaitableMessage Map(AwaitableMessage source)
        {
            return converter.Map(source);
        }

        public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Func<TInput, TTarget> map, Predicate<TInput> predicate = null)
        {
            return converter.LinkTo(target, map, predicate);
        }

        public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Predicate<TInput> predicate = null) where TTarget : TInput
        {
            return converter.LinkTo(target, predicate);
        }

        public PipelineResult Send(TInput input)
        {
            var message = new AwaitableMessage(input);
            // A declined post completes the message with an exception, so the returned result
            // fails instead of waiting.
            if (!entryPoint.Post(message)) message.Complete(new InvalidOperationException("The message was declined by the block."));
            return new PipelineResult(message.Task);
        }

        public async Task HandleAsync(TInput input)
        {
            var message = new AwaitableMessage(input);
            // SendAsync waits for the entry to accept or decline the message; the call then waits
            // for the message's task.
            if (!await entryPoint.SendAsync(message)) message.Complete(new InvalidOperationException("The message was declined by the block."));
            await message.Task;
        }

        IDisposable IPipelineBlockTarget<TInput>.SetLink(Link<TInput> link)
        {
            return (link ?? throw new ArgumentNullException(nameof(link))).SetEndPartOfLink(entryPoint);
        }

        public Task ShutDownAsync()
        {
            // Only the entry stage is completed and awaited. Its links don't propagate completion,
            // so the buffer and exit stages stay open.
            entryPoint.Complete();
            return entryPoint.Completion;
        }
    }
}
