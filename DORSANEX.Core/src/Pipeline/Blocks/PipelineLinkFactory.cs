/*
 * Builds links and predicates that report exceptions to one shared monitor. The handler-based
 * Build turns a predicate failure into a MessageRaisedException call, with block info made from
 * the message data; the plain Build creates a link with no reporting. SafePredicate wraps a
 * predicate the same way and treats an exception as a false result, so the item is filtered out
 * instead of the exception escaping.
 */
using DORSANEX.Core.Pipeline.Monitor;
using System;
using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Core.Pipeline.Blocks
{
    public class PipelineLinkFactory : IPipelineLinkFactory
    {
        private readonly IPipelineMonitor monitor;

        public Link<TInput> Build<TInput>(ISourceBlock<AwaitableMessage> source, Func<object, BlockInfo> blockInfoFactory, Predicate<AwaitableMessage> predicate)
        {
            return new Link<TInput>(source, (input, ex) => 
            {
                monitor.MessageRaisedException(blockInfoFactory(input), ex);
            }, predicate);
        }

        public Link<TInput> Build<TInput>(ISourceBlock<AwaitableMessage> source)
        {
            return new Link<TInput>(source);
        }

        public Predicate<TInput> SafePredicate<TInput>(Predicate<TInput> predicate, Func<object, BlockInfo> blockInfoFactory)
        {
            return x =>
            {
                try
                {
                   return predicate(x);
                }
                catch(Exception ex)
                {
                    monitor.MessageRaisedException(blockInfoFactory(x), ex);
                    return false;
                }
            };
        }


        public PipelineLinkFactory(IPipelineMonitor monitor)
        {
            this.monitor = monitor;
        }
    }
}
