// Loopback stand-in helper: incoming updates for a bot, handed out by long polling.
using System.Text.Json.Nodes;

namespace MessengerLoopback;

public sealed class UpdateQueue
{
    private readonly List<JsonObject> updates = [];
    private readonly SemaphoreSlim arrived = new(0);
    private long lastId;

    /// <summary>
    /// Numbers the update (as "update_id") and keeps it until a poll confirms it.
    /// </summary>
    public long Add(JsonObject update)
    {
        lock (updates)
        {
            update["update_id"] = ++lastId;
            updates.Add(update);
        }

        arrived.Release();
        return lastId;
    }

    /// <summary>
    /// Updates with an id from offset on; ids below offset count as confirmed and are dropped.
    /// Waits up to timeout for one when none is there.
    /// </summary>
    public async Task<JsonArray> PollAsync(long offset, TimeSpan timeout, int limit, CancellationToken cancellationToken)
    {
        var deadline = DateTime.UtcNow + timeout;
        while (true)
        {
            lock (updates)
            {
                updates.RemoveAll(x => (long)x["update_id"] < offset);
                if (updates.Count > 0 || DateTime.UtcNow >= deadline)
                    return new JsonArray(updates.Take(limit).Select(x => (JsonNode)x.DeepClone()).ToArray());
            }

            var left = deadline - DateTime.UtcNow;
            if (left > TimeSpan.Zero)
                await arrived.WaitAsync(left, cancellationToken);
        }
    }
}
