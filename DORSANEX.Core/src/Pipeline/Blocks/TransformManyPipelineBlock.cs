/*
 * One-to-many pipeline block. Each input is wrapped in an AwaitableMessage whose task lets callers
 * wait for the end of processing. The transformation returns an array, and the input message is
 * split into one child message per element, which the converter routes to linked targets. The
 * monitor is told when a message is accepted, fails or terminates. Failures and empty results
 * complete the input message and produce no output, so the block itself keeps running.
 */
using DORSANEX.Core.Pipeline.Monitor;
using JetBrains.Annotations;
using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Core.Pipeline.Blocks
{
    /// <summary>
    /// блок обработки сообщений, выполняющий одновременно несколько действий
    /// </summary>
    /// <typeparam name="TInput">входной тип данных</typeparam>
    /// <typeparam name="TOutput">выходной тип данных</typeparam>
    public class TransformManyPipelineBlock<TInput, TOutput> : PipelineBlock, IPipelineBlockSource<TOutput>, IPipelineEntryPoint, IPipelineBlockTarget<TInput>
    {
        private readonly IPipelineMonitor monitor;
        /// <summary>
        /// Used both as the block's input and as the source that the converter and the terminating
        /// ActionBlock read from.
        /// </summary>
        private readonly TransformManyBlock<AwaitableMessage, AwaitableMessage> entryPoint;
        private readonly MessageConverter<TOutput> converter;

        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="name">имя блока</param>
        /// <param name="transformation">метод преобразования</param>
        /// <param name="monitor">монитор конвейера</param>
        public TransformManyPipelineBlock(string name, Func<TInput, Task<TOutput[]>> transformation, IPipelineMonitor monitor,
            IPipelineLinkFactory linkFactory)
            : base(name, null)
        {
            this.monitor = monitor ?? throw new ArgumentNullException(nameof(monitor));
            if (transformation is null)
            {
                throw new ArgumentNullException(nameof(transformation));
            }

            if (linkFactory is null)
            {
                throw new ArgumentNullException(nameof(linkFactory));
            }

            entryPoint = new TransformManyBlock<AwaitableMessage, AwaitableMessage>(async x => await TransformAsync(x, transformation));

            // Any message this ActionBlock receives is reported as terminated and completed.
            // PropagateCompletion passes ShutDownAsync's completion on to it.
            entryPoint.LinkTo(new ActionBlock<AwaitableMessage>(x =>
            {
                this.monitor.MessageTerminated(Info(x.SourceData));
                x.Complete();
            }), new DataflowLinkOptions
            {
                PropagateCompletion = true,
            });
            // The converter shares the entry block and the Info formatter, and it owns the links
            // created through LinkTo.
            converter = new MessageConverter<TOutput>(entryPoint, monitor, linkFactory, Info);
        }

        /// <summary>
        /// A null result counts as empty. An empty result completes the input with no outputs. An
        /// exception is reported and then completes the input with that exception. In both cases an
        /// empty array is returned, so nothing moves downstream.
        /// </summary>
        [UsedImplicitly]
        private async Task<AwaitableMessage[]> TransformAsync(AwaitableMessage input, Func<TInput, Task<TOutput[]>> transformation)
        {
            monitor.MessageAccepted(Info(input.Data));
            TOutput[] result;
            try
            {
                result = await transformation((TInput)input.Data) ?? [];
                if (result.Length == 0)
                {
                    monitor.MessageTerminated(Info(result));
                    input.Complete();
                    return [];
                }
            }
            catch (Exception ex)
            {
                monitor.MessageRaisedException(Info(input.Data), ex);
                monitor.MessageTerminated(Info(input.Data));
                input.Complete(ex);
                return [];
            }

            // Split gives one message per element, for example three results become three
            // messages. Messages that converter.Map turns into null are dropped.
            return input.Split(result).Select(converter.Map).Where(x => x is not null).ToArray()!;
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

            return link.SetEndPartOfLink(entryPoint);
        }

        public PipelineResult Send(TInput input)
        {
            AwaitableMessage awaitableMessage = new AwaitableMessage(input);
            // Post returns false if the block is already completed; the message is then reported
            // as terminated and completed, so the result task still finishes.
            if (!entryPoint.Post(awaitableMessage))
            {
                monitor.MessageTerminated(Info(awaitableMessage.Data));
                awaitableMessage.Complete();
            }
            // The result wraps the message task, which finishes when processing of the message
            // ends.
            return new PipelineResult(awaitableMessage.Task);
        }

        public async Task HandleAsync(TInput input)
        {
            AwaitableMessage awaitableMessage = new AwaitableMessage(input);
            // The returned task completes only after the message has been accepted and the whole
            // processing chain has finished with it; a declined message is reported as terminated
            // and completed, as in Send.
            if (!await entryPoint.SendAsync(awaitableMessage))
            {
                monitor.MessageTerminated(Info(awaitableMessage.Data));
                awaitableMessage.Complete();
            }
            await awaitableMessage.Task;
        }

        /// <summary>
        /// Stops accepting input. The returned task finishes when queued messages are processed and
        /// the block completes.
        /// </summary>
        public Task ShutDownAsync()
        {
            entryPoint.Complete();
            return entryPoint.Completion;
        }

        /// <summary>
        /// This overload converts each output with map before passing it to a target of another
        /// type. The predicate, if given, filters outputs.
        /// </summary>
        public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Func<TOutput, TTarget> map,
            Predicate<TOutput>? predicate = null)
        {
            return converter.LinkTo(target, map, predicate);
        }

        /// <summary>
        /// This overload is for a target whose type derives from TOutput.
        /// </summary>
        public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Predicate<TOutput>? predicate = null)
            where TTarget : TOutput
        {
            return converter.LinkTo(target, predicate);
        }

        private class MessageResult
        {
            public TOutput[]? Value { get; set; }
            public Exception? RaisedException { get; set; }
            public bool IsException => RaisedException is not null;
        }
    }
}
