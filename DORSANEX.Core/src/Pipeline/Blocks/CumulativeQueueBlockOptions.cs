/*
 * Holds a CumulativeQueueBlock's settings: the batch size, which must be at least 1, and the
 * longest wait before a partial batch is flushed. A wait of zero, the default from the
 * one-argument constructor, turns timed flushing off.
 */
using System;

namespace DORSANEX.Core.Pipeline.Blocks
{
    public class CumulativeQueueBlockOptions
    {
        public int MaxQueueSize { get; }
        public TimeSpan MaximumDelayBeforeDequeue { get; }

        public CumulativeQueueBlockOptions(int maxQueueSize) : this(maxQueueSize, TimeSpan.Zero)
        {
        }

        public CumulativeQueueBlockOptions(int maxQueueSize, TimeSpan maximumDelayBeforeDequeue)
        {
            if (maxQueueSize < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(maxQueueSize), maxQueueSize, "Argument should be grater then 0");
            }

            MaxQueueSize = maxQueueSize;
            MaximumDelayBeforeDequeue = maximumDelayBeforeDequeue;
        }
    }
}
