using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Provides functionality to notify related SignalR clients about generated <see cref="Signal"/>s.
/// </summary>
public class SignalFireSignalRNotifier
{
	private readonly IHubContext<DorsanexHub> hubContext;

	/// <summary>
	/// Guarded by locking the list itself; every access below takes that lock.
	/// </summary>
	private readonly List<SignalFireSubscription> signalFireSubscriptions = new();

	/// <summary>
	/// Initializes a new instance of the <see cref="SignalFireSignalRNotifier"/> type.
	/// </summary>
	/// <param name="hubContext">A reference to the <see cref="IHubContext{THub}"/> object that specifies SignalR connections.</param>
	public SignalFireSignalRNotifier(IHubContext<DorsanexHub> hubContext)
	{
		this.hubContext = hubContext;
	}

	/// <summary>
	/// Notifies all connected SignalR clients about the specified <paramref name="signal"/>.
	/// </summary>
	/// <param name="signal">A reference to the <see cref="Signal"/> DO that specifies the <see cref="Signal"/> occurrence.</param>
	public void NotifyClients(Signal signal)
	{
		lock (signalFireSubscriptions)
		{
			// A connection subscribed twice to the same signal is notified once per subscription.
			foreach (var subscription in signalFireSubscriptions.Where(subscription => subscription.SignalId == signal.Id))
			{
				DorsanexHub.InvokeFilterd(hubContext, "onSignalFire", subscription.ConnectionId);
			}
		}
	}

	/// <summary>
	/// Subscribes a client with the specified <paramref name="connectionId"/> to interesting <paramref name="signalId"/>.
	/// </summary>
	/// <param name="signalId">The target <see cref="Signal.Id"/> to subscribe to.</param>
	/// <param name="connectionId">The unique identifier of client SignalR session.</param>
	/// <returns>A new unique identifier of the created subscription.</returns>
	public Guid Subscribe(long signalId, string connectionId)
	{
		// Each call adds a new entry even for a pair already subscribed; duplicates are not
		// merged.
		var subscription = new SignalFireSubscription(signalId, connectionId);
		lock (signalFireSubscriptions)
		{
			signalFireSubscriptions.Add(subscription);
		}

		return subscription.SubscriptionId;
	}

	/// <summary>
	/// Removes all subscriptions of a client with the specified <paramref name="connectionId"/>.
	/// </summary>
	/// <param name="connectionId">The unique identifier of client SignalR session.</param>
	public void Unsubscribe(string connectionId)
	{
		lock (signalFireSubscriptions)
		{
			// Walking backwards keeps the indexes of entries not yet visited valid after RemoveAt.
			for (var i = signalFireSubscriptions.Count - 1; i >= 0; i--)
			{
				if (signalFireSubscriptions[i].ConnectionId == connectionId)
				{
					signalFireSubscriptions.RemoveAt(i);
				}
			}
		}
	}

	private class SignalFireSubscription
	{
		public Guid SubscriptionId { get; private set; }

		public long SignalId { get; private set; }

		public string ConnectionId { get; private set; }

		public SignalFireSubscription(long signalId, string connnectionId)
		{
			SubscriptionId = Guid.NewGuid();
			SignalId = signalId;
			ConnectionId = connnectionId;
		}
	}
}
