/*
 * Keeps each server's last known status in memory and a history of status records in the database,
 * and notifies subscribers when the status changes. SetServerStatus caches the value and, if it
 * differs from the open record, closes that record and opens a new one. It then defers the
 * notification until after the transaction. Subscribe adds a handler to a shared list, replays the
 * cached status for the given id at once, and returns a handle whose Dispose removes the handler.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using System.Collections.Concurrent;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

public class ServerStatusEventArgs
{
    public long ServerId { get; set; }

    public ServerStatusType Type { get; set; }
}

public class ServerStatusService : IServerStatusService
{
    private readonly List<EventHandler<ServerStatusEventArgs>> subscribers = new();
    /// <summary>
    /// Filled by SetServerStatus and read only by Subscribe for the initial replay.
    /// </summary>
    private readonly ConcurrentDictionary<long, ServerStatusType> currentStatus = new();

    private readonly IAfterTransactionExecutor afterTransactionExecutor;
    private readonly ILogger<ServerStatusService> logger;

    public ServerStatusService(IAfterTransactionExecutor afterTransactionExecutor, ILogger<ServerStatusService> logger)
    {
        this.afterTransactionExecutor = afterTransactionExecutor;
        this.logger = logger;
    }

    /// <summary>
    /// The id only chooses which cached status is replayed; later events reach the handler for
    /// every server, so it must check ServerId itself.
    /// </summary>
    public IDisposable Subscribe(long serverId, EventHandler<ServerStatusEventArgs> handler)
    {
        var subscribe = new Subscription(subscribers, handler);
        if (currentStatus.TryGetValue(serverId, out var status))
        {
            handler(this, new ServerStatusEventArgs { ServerId = serverId, Type = status });
        }

        return subscribe;
    }

    public void SetServerStatus(long serverId, ServerStatusType status, DateTimeOffset timestamp)
    {
        // The status is cached before the lookup, so an id with no Server row is still replayed to
        // new subscribers but gets no record and no event.
        currentStatus[serverId] = status;
        var server = Query.SingleOrDefault<Server>(serverId);
        if (server is null)
        {
            return;
        }

        var lastStatusRecord = Query.All<ServerStatusRecord>()
            .Where(x => x.Server == server && x.EndDate == null)
            .OrderByDescending(x => x.StartDate)
            .FirstOrDefault();

        if (lastStatusRecord is not null)
        {
            // A repeated status stops here, so the polling cycle's status reports on every cycle
            // produce records and events only when the status changes.
            if (lastStatusRecord.Type == status)
            {
                return;
            }

            lastStatusRecord.EndDate = timestamp;
        }

        // The new record starts at the same timestamp that closed the previous one, so the history
        // has no gaps. If there was no open record, this is the server's first one.
        new ServerStatusRecord
        {
            Server = server,
            Type = status,
            StartDate = timestamp,
        };
        var args = new ServerStatusEventArgs { ServerId = server.Id, Type = status };

        // Subscribers are called only after the current transaction, each time inside a fresh
        // system session in normal transaction mode.
        this.afterTransactionExecutor.Execute(
            serviceProvider => serviceProvider
                .GetRequiredService<ISystemSessionExecutor>()
                .Execute(() => { this.OnServerStatusChanged(args); }, mode: TransactionMode.Normal));
    }

    protected void OnServerStatusChanged(ServerStatusEventArgs e)
    {
        // Handlers run on a copy taken under the lock, so a handler can subscribe or dispose
        // during the notification without changing the list being enumerated.
        EventHandler<ServerStatusEventArgs>[] snapshot;
        lock (this.subscribers)
        {
            snapshot = this.subscribers.ToArray();
        }

        foreach (var subscriber in snapshot)
        {
            try
            {
                subscriber?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                this.logger.LogError(ex, "Error during handle server status changing");
            }
        }
    }

    /// <summary>
    /// Adds the handler under the list's lock when constructed and removes it on Dispose.
    /// </summary>
    private class Subscription : IDisposable
    {
        private readonly List<EventHandler<ServerStatusEventArgs>> subscribers;
        private readonly EventHandler<ServerStatusEventArgs>? subscriber;

        public Subscription(List<EventHandler<ServerStatusEventArgs>> subscribers, EventHandler<ServerStatusEventArgs>? subscriber)
        {
            this.subscribers = subscribers;
            this.subscriber = subscriber;
            lock (subscribers)
            {
                subscribers.Add(subscriber);
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Remove deletes only the first equal delegate, so a handler subscribed twice needs
            // both handles disposed.
            if (subscriber is not null)
            {
                lock (subscribers)
                {
                    subscribers.Remove(subscriber);
                }
            }
        }
    }
}
