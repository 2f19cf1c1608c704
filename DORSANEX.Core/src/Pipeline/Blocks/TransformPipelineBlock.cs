/*
 * One-to-one pipeline block. Each input runs through the action with the given dataflow options,
 * and its result continues as a successor message that the converter routes to linked targets. A
 * failure is reported to the monitor and completes the message with the exception. A message that
 * the block does not accept completes with InvalidOperationException, so callers waiting on it see
 * a fault.
 */
using DORSANEX.Core.Pipeline.Monitor;
using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Core.Pipeline.Blocks
{
    /// <summary>
    /// блок обработки сообщений
    /// </summary>
    /// <typeparam name="TInput">входной тип данных</typeparam>
    /// <typeparam name="TOutput">выходной тип данных</typeparam>
    public class TransformPipelineBlock<TInput, TOutput> : PipelineBlock, IPipelineBlockSource<TOutput>,
        IPipelineEntryPoint, IPipelineBlockTarget<TInput>
    {
        private readonly TransformBlock<AwaitableMessage, AwaitableMessage> entry;
        private readonly IPipelineMonitor monitor;

        private readonly MessageConverter<TOutput> converter;

        /// <summary>
        /// The options are passed to the TransformBlock, so they control its parallelism and
        /// capacity. The group is passed to the base class with the name.
        /// </summary>
        internal TransformPipelineBlock(string name, Func<TInput, Task<TOutput>> action,
            ExecutionDataflowBlockOptions options, IPipelineMonitor monitor, IPipelineLinkFactory linkFactory, string? group = null)
            : base(name, group)
        {
            this.monitor = monitor ?? throw new ArgumentNullException(nameof(monitor));
            if (linkFactory is null)
            {
                throw new ArgumentNullException(nameof(linkFactory));
            }

            if (action is null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            if (options is null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            entry = new TransformBlock<AwaitableMessage, AwaitableMessage>(
                x => ExecuteAsync(x, action),
                options);

            // NullTarget accepts and discards whatever it is offered.
            entry.LinkTo(DataflowBlock.NullTarget<AwaitableMessage>());

            // The converter shares the entry block and Info, and it handles routing and the links
            // created by LinkTo.
            converter = new MessageConverter<TOutput>(entry, monitor, linkFactory, Info);
        }

        public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Func<TOutput, TTarget> map, Predicate<TOutput>? predicate = null)
        {
            return converter.LinkTo(target, map, predicate);
        }

        public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Predicate<TOutput>? predicate = null)
            where TTarget : TOutput
        {
            return converter.LinkTo(target, predicate);
        }

        /// <summary>
        /// Unlike the one-to-many block, a declined message faults the result task instead of
        /// completing normally.
        /// </summary>
        public PipelineResult Send(TInput input)
        {
            AwaitableMessage awaitableMessage = new AwaitableMessage(input!);
            if (!entry.Post(awaitableMessage))
            {
                awaitableMessage.Complete(new InvalidOperationException("The block did not accept the message."));
            }
            return new PipelineResult(awaitableMessage.Task);
        }

        /// <summary>
        /// The task finishes when the message has been sent and processing has ended. If the block
        /// declines the message, that message is completed with an exception, so the returned task
        /// faults.
        /// </summary>
        public Task HandleAsync(TInput input)
        {
            AwaitableMessage awaitableMessage = new AwaitableMessage(input!);
            return Task.WhenAll(
                SendOrCompleteAsync(awaitableMessage),
                awaitableMessage.Task);
        }

        /// <summary>
        /// SendAsync may wait while a bounded block is full. It returns false if the block
        /// declines, for example after ShutDownAsync.
        /// </summary>
        private async Task SendOrCompleteAsync(AwaitableMessage message)
        {
            if (!await entry.SendAsync(message))
            {
                message.Complete(new InvalidOperationException("The block did not accept the message."));
            }
        }

        /// <summary>
        /// Continue carries the action's output forward on a message derived from the input, and
        /// converter.Map then routes it. On failure the input is completed with the exception, and
        /// null is returned instead of a message.
        /// </summary>
        private async Task<AwaitableMessage> ExecuteAsync(AwaitableMessage input, Func<TInput, Task<TOutput>> action)
        {
            monitor.MessageAccepted(Info(input.Data));
            AwaitableMessage result;
            try
            {
                var data = await action((TInput)input.Data);
                result = input.Continue(data);
            }
            catch (Exception ex)
            {
                monitor.MessageRaisedException(Info(input.Data), ex);
                monitor.MessageTerminated(Info(input.Data));
                input.Complete(ex);
                return null;
            }

            return converter.Map(result);
        }

        /// <summary>
        /// Makes this block's entry the receiving end of a link created by an upstream block.
        /// </summary>
        IDisposable IPipelineBlockTarget<TInput>.SetLink(Link<TInput> link)
        {
            if (link is null)
            {
                throw new ArgumentNullException(nameof(link));
            }

            return link.SetEndPartOfLink(entry);
        }

        /// <summary>
        /// Marks the entry complete. The returned task ends once messages already accepted have
        /// been processed.
        /// </summary>
        public Task ShutDownAsync()
        {
            entry.Complete();
            return entry.Completion;
        }

        private class ResultMessage
        {
            public TInput Source { get; set; }
            public TOutput Value { get; set; }
            public bool HasException => RaisedException is not null;
            public Exception RaisedException { get; set; }
        }
    }
}
