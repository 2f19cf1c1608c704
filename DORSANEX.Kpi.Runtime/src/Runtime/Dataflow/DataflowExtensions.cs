/*
 * Links a dataflow source to a target so the source's completion or fault carries on to the
 * target. Disposing the returned handle removes the link.
 */
using System;
using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Kpi.Runtime.Dataflow
{
    public static class DataflowExtensions
    {
        public static IDisposable LinkWithCompletionTo<T>(this ISourceBlock<T> source, ITargetBlock<T> target)
        {
            return source.LinkTo(target, new DataflowLinkOptions() { PropagateCompletion = true });
        }
    }

}
