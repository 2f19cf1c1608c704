/*
 * Registers the options, metrics sink and connection manager that the hub base needs for one
 * client type. TryAddSingleton keeps any earlier registration, so a metrics recorder added before
 * this call replaces the no-op sink. Because the manager is a singleton, its group table is shared
 * by every hub instance.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace DORSANEX.Core.Microservice.SignalR;

public static class SignalRSubscriptionServiceCollectionExtensions
{
    public static IServiceCollection AddSignalRSubscriptions<TClient>(this IServiceCollection services, Action<SignalRSubscriptionOptions>? configure = null)
        where TClient : class
    {
        ArgumentNullException.ThrowIfNull(services, nameof(services));

        // Even without a configure callback, the options are registered, so IOptions resolves to
        // the defaults.
        if (configure == null)
        {
            services.AddOptions<SignalRSubscriptionOptions>();
        }
        else
        {
            services.Configure(configure);
        }

        services.TryAddSingleton<ISignalRSubscriptionsMetrics, NullSignalRSubscriptionsMetrics>();
        services.TryAddSingleton<ISignalRConnectionManager<TClient>, SignalRConnectionManager<TClient>>();
        return services;
    }
}
