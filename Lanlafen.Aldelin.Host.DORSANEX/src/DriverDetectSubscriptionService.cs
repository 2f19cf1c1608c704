/*
 * Relays equipment detection progress from servers to the SignalR connection that asked for it.
 * Each detect request gets a fresh id mapped to its connection. The server manager's progress
 * event is matched by that id, and only responses newer than the last one sent are forwarded.
 * Stopping detection for a connection only forgets its ids, so later progress for them is dropped.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;

using Microsoft.AspNetCore.SignalR;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.DorsanexClient;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DriverDetectSubscriptionService
    {
        private class DetectRequestTimeStamp
        {
            public string ConnectionId { get; set; }
            /// <summary>
            /// Highest progress version already sent to the client; it starts at -1 so the first
            /// response with version 0 or above goes through.
            /// </summary>
            public int Version { get; set; }
        }

        private readonly ConcurrentDictionary<Guid, DetectRequestTimeStamp> detectRequests =
            new ConcurrentDictionary<Guid, DetectRequestTimeStamp>();

        private readonly IHubContext<DorsanexHub> hubContext;
        private readonly ServerManager serverManager;

        public void DetectEquipment(string connectionId, string serverName, DetectRequestInfo detectRequestInfo)
        {
            var requestId = Guid.NewGuid();
            // The id is registered before the request reaches the server, so progress raised right
            // away can be matched.
            detectRequests.TryAdd(requestId,
                        new DetectRequestTimeStamp { ConnectionId = connectionId, Version = -1 });

            var cm = serverManager.GetChannelManager(serverName);
            cm.DetectEquipment(requestId, detectRequestInfo);
        }

        public void StopDetecting(string connectionId)
        {
            // The matching ids are copied with ToArray before any removal, so the dictionary is
            // not changed while the query runs over it.
            foreach (var kv in detectRequests
                .Where(p => p.Value.ConnectionId == connectionId)
                .Select(p => p.Key).ToArray())
            {
                detectRequests.TryRemove(kv, out var value);
            }
        }

        private void OnDetectEquipmentProgressChanged(DorsanexChannelManagerBase manager, DetectEquipmentProgressResponse response)
        {
            if (detectRequests.TryGetValue(response.RequestId, out var detectRequestTimeStamp))
            {
                // Stale or repeated versions are dropped: after version 3 was sent, another 3 is
                // ignored and a 4 is forwarded.
                if (detectRequestTimeStamp.Version < response.Version)
                {
                    detectRequestTimeStamp.Version = response.Version;
                    DorsanexHub.InvokeFilterd(hubContext, "onDetectEquipmentProgressChanged", detectRequestTimeStamp.ConnectionId, response);
                }
            }
        }

        public DriverDetectSubscriptionService(IHubContext<DorsanexHub> hubContext, ServerManager serverManager)
        {
            this.hubContext = hubContext;
            this.serverManager = serverManager;

            serverManager.DetectEquipmentProgressChanged += OnDetectEquipmentProgressChanged;
        }
    }
}
