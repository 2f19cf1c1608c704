/*
 * Manages SignalR subscriptions per connection and group, generic over the hub's client type, with
 * async register and unregister calls.
 */
using Microsoft.AspNetCore.SignalR;
using System;
using System.Threading.Tasks;

namespace DORSANEX.Core.Microservice.SignalR;

public interface ISignalRConnectionManager<TClient>
	where TClient : class
{
	/// <summary>
	/// The subscription type is tied to the same client and params types, and the returned Guid has
	/// the form UnregisterSubscriptionAsync takes as subscriptionId.
	/// </summary>
	Task<Guid> RegisterSubscriptionAsync<TParams, TSubscription>(TParams request, string connectionId, IGroupManager groupManager, IHubCallerClients<TClient> clients)
		where TParams : SignalRSubscriptionParams
		where TSubscription : SignalRSubscription<TClient, TParams>;

	Task UnregisterSubscriptionAsync(string connectionId, Guid subscriptionId, IGroupManager groupManager);

	Task UnregisterClientAsync(string connectionId, IGroupManager groupManager);
}
