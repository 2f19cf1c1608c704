/*
 * Holds the keep-alive timeout the hub uses to abort silent connections.
 */
using System;

namespace DORSANEX.Core.Microservice.SignalR;

public sealed class SignalRSubscriptionOptions
{
    public TimeSpan KeepAliveTimeout { get; set; } = TimeSpan.FromSeconds(120);
}
