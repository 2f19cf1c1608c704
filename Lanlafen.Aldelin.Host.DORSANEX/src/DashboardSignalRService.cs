/*
 * Keeps dashboard subscriptions grouped by client id in a concurrent dictionary of lists, and
 * locks each list while it is read or changed. Subscribe creates a client's list on first use,
 * builds a DashboardServiceSubscription with the shared services, stores it and returns its token.
 * Unsubscribe disposes and drops every subscription of one client. UnsubscribeByConnectionId
 * disposes matching subscriptions across all clients and then removes clients whose lists became
 * empty.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using global::DORSANEX.Adapter.Contracts;
  using Microsoft.AspNetCore.SignalR;
  using Lanlafen.DORSANEX.Host.Contracts;
  using Lanlafen.Aldelin.Host.Security;

  [Obsolete("Remove when javascript part will be rewritten to new signalR subscriptions")]
  public class DashboardSignalRService
  {
    private readonly IServerStatusService serverStatusDataService;
    private readonly IJobNotificationService jobNotificationService;

    // В параметр передается clientId. За пределами этого класса сохранние подписки по ключу clientId
    private readonly ConcurrentDictionary<string, List<DashboardServiceSubscription>> subscriptions = new ConcurrentDictionary<string, List<DashboardServiceSubscription>>();

    private readonly IHubContext<DorsanexHub> hubContext;
    private readonly SuitableProductProgramTechnologyCache processingProgramEventUtil;
    private readonly ISystemSessionExecutor sessionExecutor;
    private readonly IEventSource eventSource;
    private readonly ControlProgramDataService controlProgramDataService;

    public DashboardSignalRService(IServerStatusService serverStatusDataService, IJobNotificationService jobNotificationService,
      IHubContext<DorsanexHub> hubContext, SuitableProductProgramTechnologyCache processingProgramEventUtil, ISystemSessionExecutor sessionExecutor, IEventSource eventSource, ControlProgramDataService controlProgramDataService)
    {
      // Only these three dependencies are null-checked; the hub context, session executor, event
      // source and data service are stored as given.
      this.serverStatusDataService = serverStatusDataService ?? throw new ArgumentNullException(nameof(serverStatusDataService));
      this.jobNotificationService = jobNotificationService ?? throw new ArgumentNullException(nameof(jobNotificationService));
      this.hubContext = hubContext;
      this.processingProgramEventUtil = processingProgramEventUtil ?? throw new ArgumentNullException(nameof(processingProgramEventUtil));
      this.sessionExecutor = sessionExecutor;
      this.eventSource = eventSource;
      this.controlProgramDataService = controlProgramDataService;
    }

    public void Unsubscribe(string clientId, string connectionId)
    {
      // Disposes every subscription of the client regardless of the connection id passed in, then
      // removes the client's entry.
      if (subscriptions.TryGetValue(clientId, out var tokenList))
      {
        lock (tokenList)
        {
          foreach (var token in tokenList)
          {
            token.Dispose();
          }
        }

        subscriptions.TryRemove(clientId, out tokenList);
      }
    }

    public Guid Subscribe(string clientId, long equipmentId, string connectionId,
      DashboardSubscriptionTypes subscriptionTypes, int number, long? indicatorId)
    {
      // The check and the insert are separate steps. If two calls race, TryAdd keeps the list
      // that was stored first, so every subscription stays reachable through the dictionary.
      if (!subscriptions.ContainsKey(clientId))
      {
        subscriptions.TryAdd(clientId, new List<DashboardServiceSubscription>());
      }

      var tokenList = subscriptions[clientId];

      // Creating and adding under the list lock keeps Add from running while another call disposes
      // or removes entries in the same list.
      lock (tokenList)
      {
        var ss = new DashboardServiceSubscription(jobNotificationService, clientId, equipmentId, connectionId, subscriptionTypes, number, indicatorId,
          this.serverStatusDataService, hubContext, processingProgramEventUtil, sessionExecutor, eventSource, controlProgramDataService);

        tokenList.Add(ss);

        return ss.TokenId;
      }
    }

    public void UnsubscribeByConnectionId(string connectionId)
    {
      var clientIdsToRemove = new List<string>();

      foreach (var pair in subscriptions)
      {
        var l = pair.Value;

        lock (l)
        {
          // Walks backwards so RemoveAt does not shift entries not yet visited; with [A, B, C]
          // where A and C match, i=2 removes C, i=1 skips B, i=0 removes A, leaving [B].
          for (var i = l.Count - 1; i >= 0; --i)
          {
            var s = l[i];

            if (s.ConnectionId != connectionId)
            {
              continue;
            }

            s.Dispose();
            l.RemoveAt(i);
          }
        }

        // Emptied clients are collected and removed only after enumeration finishes, so no entry
        // is taken out of the dictionary during the foreach.
        if (l.Count == 0)
        {
          clientIdsToRemove.Add(pair.Key);
        }
      }

      foreach (var clientId in clientIdsToRemove)
      {
        subscriptions.TryRemove(clientId, out _);
      }
    }
  }
}
