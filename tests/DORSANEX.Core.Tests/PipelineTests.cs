using System.Collections.Concurrent;
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using DORSANEX.Core.Pipeline.Monitor;
using Xunit;

namespace DORSANEX.Core.Tests;

public class PipelineTests
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
    private static readonly IPipelineMonitor Monitor = new EmptyPipelineMonitor();
    private static readonly IPipelineLinkFactory Links = new PipelineLinkFactory(Monitor);

    [Fact]
    public async Task Queue_shut_down_with_messages_waiting_hands_them_on_and_finishes()
    {
        var handled = new ConcurrentBag<int>();
        var queue = new CumulativeQueueBlockFactory(Monitor, Links).Build<int>("queue", new CumulativeQueueBlockOptions(10));
        var action = new ActionPipelineBlockFactory(Monitor).Build<int[]>("action", x => { foreach (var i in x) handled.Add(i); });
        queue.LinkTo(action);

        var results = Enumerable.Range(1, 3).Select(queue.Send).ToArray();
        await queue.ShutDownAsync().WaitAsync(Timeout);

        await Task.WhenAll(results.Select(x => x.Completion)).WaitAsync(Timeout);
        Assert.Equal([1, 2, 3], handled.Order());
    }

    [Fact]
    public async Task Broadcast_shut_down_with_messages_waiting_hands_them_on_and_finishes()
    {
        var handled = new ConcurrentBag<int>();
        var broadcast = new BroadcastPipelineBlockFactory(Monitor, Links).Build<int>("broadcast");
        broadcast.LinkTo(new ActionPipelineBlockFactory(Monitor).Build<int>("action", handled.Add));

        var results = Enumerable.Range(1, 1000).Select(broadcast.Send).ToArray();
        await broadcast.ShutDownAsync().WaitAsync(Timeout);

        await Task.WhenAll(results.Select(x => x.Completion)).WaitAsync(Timeout);
        Assert.Equal(1000, handled.Count);
    }

    [Fact]
    public async Task Message_sent_to_a_shut_down_block_fails_instead_of_waiting_for_ever()
    {
        var action = new ActionPipelineBlockFactory(Monitor).Build<int>("action", _ => { });
        await action.ShutDownAsync();

        await Assert.ThrowsAsync<InvalidOperationException>(() => action.Send(1).Completion.WaitAsync(Timeout));
        await Assert.ThrowsAsync<InvalidOperationException>(() => action.HandleAsync(1).WaitAsync(Timeout));
    }
}
