/*
 * Serializes program uploads per work center. UploadProgramQueue keeps one
 * WorkCenterUploadProgramQueue per work center id, and each has its own unbounded channel and a
 * single read loop that hands items to its processor one at a time. Uploads for different work
 * centers run concurrently, while items for one work center are processed in the order they were
 * written. Disposing the outer queue cancels the shared token, which ends every read loop; an item
 * already in progress sees the cancellation at its processor's next check.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading
{
    public class WorkCenterUploadProgramQueue
    {
        private readonly CancellationToken cancellationToken;
        private readonly UploadProgramProcessor processor;
        
        private readonly Channel<UploadItem> channel = Channel.CreateUnbounded<UploadItem>();
        private readonly Task processorTask;

        private async Task ProcessAsync()
        {
            await foreach (var item in channel.Reader.ReadAllAsync(cancellationToken))
            {
                await processor.ProcessAsync(item);
            }
        }

        public WorkCenterUploadProgramQueue(UploadProgramProcessorFactory uploadProgramProcessorFactory,
            CancellationToken cancellationToken)
        {
            this.cancellationToken = cancellationToken;
            processor = uploadProgramProcessorFactory.Create(cancellationToken);
            // The read loop starts in the constructor and runs until the token is cancelled.
            processorTask = ProcessAsync();
        }

        public void Enqueue(UploadItem[] items)
        {
            foreach (var item in items)
            {
                // TryWrite on an unbounded channel succeeds unless the writer has been completed,
                // and nothing here completes it.
                channel.Writer.TryWrite(item);
            }
        }
    }
    
    public class UploadProgramQueue : IDisposable
    {
        private readonly UploadProgramProcessorFactory uploadProgramProcessorFactory;
        private readonly CancellationTokenSource cts = new();
        private readonly ConcurrentDictionary<long, WorkCenterUploadProgramQueue> queueHolders = new();

        public UploadProgramQueue(UploadProgramProcessorFactory uploadProgramProcessorFactory)
        {
            this.uploadProgramProcessorFactory = uploadProgramProcessorFactory;
        }
        
        public void Enqueue(long workCenterId, UploadItem[] items)
        {
            // Items for one work center go to the same stored queue, which is created on first use
            // with the shared token.
            var queue = queueHolders.GetOrAdd(workCenterId, _ => new WorkCenterUploadProgramQueue(uploadProgramProcessorFactory, cts.Token));
            
            queue.Enqueue(items);
        }

        public void Dispose()
        {
            cts.Cancel();
        }
    }
}
