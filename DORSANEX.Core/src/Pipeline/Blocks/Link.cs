/*
 * Describes one connection from a source block of awaitable messages to a pipeline target. To
 * hands the link to the target's SetLink, and the pipeline blocks answer by calling
 * SetEndPartOfLink with their entry block, which makes the actual dataflow link. The predicate
 * decides which messages cross; if it throws, the exception handler gets the message data and the
 * message is declined.
 */
using System;
using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Core.Pipeline.Blocks
{
    public sealed class Link<TInput> : ILinkSource<TInput>
    {

        private readonly ISourceBlock<AwaitableMessage> source;
        private readonly Action<TInput, Exception> exceptionHandler;
        public Predicate<AwaitableMessage> Predicate { get; }
        ISourceBlock<AwaitableMessage> ILinkSource<TInput>.Source => source;

        public Link(ISourceBlock<AwaitableMessage> source, Action<TInput, Exception> exceptionHandler, Predicate<AwaitableMessage> predicate = null)
        {
            this.source = source ?? throw new ArgumentNullException(nameof(source));
            this.exceptionHandler = exceptionHandler ?? throw new ArgumentNullException(nameof(exceptionHandler));
            Predicate = predicate ?? (x => true);
        }

        /// <summary>
        /// With no handler or predicate, every message crosses and the handler does nothing.
        /// </summary>
        public Link(ISourceBlock<AwaitableMessage> source)
        {
            this.source = source ?? throw new ArgumentNullException(nameof(source));
            this.exceptionHandler = (x, ex) => { };
            Predicate = x => true;
        }


        internal IDisposable SetEndPartOfLink(ITargetBlock<AwaitableMessage> target)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            Predicate<AwaitableMessage> predicate = x => true;

            if (Predicate != null)
            {
                predicate = x =>
                {
                    try
                    {
                        return Predicate.Invoke(x);
                    }
                    catch (Exception ex)
                    {
                        // Data is cast to TInput for the handler. Returning false declines the
                        // message, so the source can offer it to its other links.
                        this.exceptionHandler(((TInput)x.Data), ex);
                        return false;
                    }
                };
            }

            // Append = false puts this link ahead of the source's existing links, such as
            // catch-all null targets. Completion of the source carries over to the target.
            return source.LinkTo(target, new DataflowLinkOptions { PropagateCompletion = true, Append = false }, predicate);
        }

        public IDisposable To(IPipelineBlockTarget<TInput> target)
        {
            return (target ?? throw new ArgumentNullException(nameof(target))).SetLink(this);
        }
    }
}
