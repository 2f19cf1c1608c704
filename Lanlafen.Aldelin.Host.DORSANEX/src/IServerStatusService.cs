/*
 * Sets a server's status at a given time and lets callers subscribe to one server's status events
 * through a returned IDisposable handle.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IServerStatusService
    {
        void SetServerStatus(long serverId, ServerStatusType serverStatusType, DateTimeOffset time);
        IDisposable Subscribe(long serverId, EventHandler<ServerStatusEventArgs> handler);
    }
}
