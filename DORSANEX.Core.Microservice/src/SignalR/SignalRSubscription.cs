/*
 * Base types for subscriptions. A params object is the key that lets equal requests share one
 * subscription, and a subscription holds its group client and params. The manager calls Subscribe
 * once after creating it and Dispose when its group empties.
 */
using System;

namespace DORSANEX.Core.Microservice.SignalR;

public abstract class SignalRSubscriptionParams
{
}

public abstract class SignalRSubscription<TClient, TParams> : IDisposable
    where TClient : class
    where TParams : SignalRSubscriptionParams
{
    protected SignalRSubscription(TClient client, TParams request)
    {
        Client = client;
        Request = request;
    }
    
    public TClient Client { get; }
    public TParams Request { get; }

    public abstract void Subscribe();
    public abstract void Dispose();
}
