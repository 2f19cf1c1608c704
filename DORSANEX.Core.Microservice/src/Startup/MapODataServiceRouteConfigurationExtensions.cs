/*
 * Registers MappingSkipTokenHandler as the singleton SkipTokenHandler in an OData route's service
 * container, so that next-page links are rewritten for the gateway.
 */
using System;
using DORSANEX.Core.Microservice.OData;
using DORSANEX.Core.Microservice.MicroserviceOptions;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNetCore.Builder;
using Microsoft.OData;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNet.OData.Routing.Conventions;
using Microsoft.AspNet.OData.Formatter.Deserialization;
using Microsoft.AspNet.OData.Batch;
using Microsoft.AspNetCore.Routing;
using Microsoft.OData.Edm;

namespace DORSANEX.Core.Microservice.Startup
{
    /// <summary>
    /// Microservice Route config extensions
    /// </summary>
    public static class MapODataServiceRouteConfigurationExtensions
    {
        public static void AddSkipTokenRouteMapping(this IContainerBuilder builder, IServiceProvider appServiceProvider)
        {
            builder.AddService(ServiceLifetime.Singleton, typeof(SkipTokenHandler),
                (serviceProvider) =>
            {
                // The handler is given appServiceProvider, not the container's serviceProvider
                // argument, and it resolves DorsanexMicroserviceOptions and GatewayOptions from
                // that provider.
                return new MappingSkipTokenHandler(appServiceProvider);
            });
        }
    }
}
