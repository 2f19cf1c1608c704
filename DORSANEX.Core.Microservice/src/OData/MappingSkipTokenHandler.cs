/*
 * Rewrites server-driven paging next links so that clients follow them through the gateway.
 * MappingSkipTokenHandler lets the default skip-token handler build the link. It then passes the
 * link to the mapper from UriMappingPolicy, which takes the scheme, host and port from the gateway
 * Host setting when that parses, and prefixes the path with the microservice name.
 */
using System;
using DORSANEX.Core.Gateway;
using Microsoft.AspNet.OData.Formatter.Serialization;
using Microsoft.AspNet.OData.Query;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.Core.Microservice.OData
{
    internal class MappingSkipTokenHandler : DefaultSkipTokenHandler
    {
        private readonly IServiceProvider serviceProvider;

        public MappingSkipTokenHandler(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }
        
        public override Uri GenerateNextPageLink(Uri baseUri, int pageSize, object instance, ODataSerializerContext context)
        {
            // When the base handler returns no link, null is passed through and no mapping runs.
            var nextPageLink = base.GenerateNextPageLink(baseUri, pageSize, instance, context);

            return nextPageLink == null
                ? null
                : UriMappingPolicy.GetUriMapper(serviceProvider)
                    .Invoke(new UriBuilder(nextPageLink));
        }
    }
    
    internal class UriMappingPolicy
    {
        public static Func<UriBuilder, Uri> GetUriMapper(IServiceProvider services)
        {
            var microserviceOptions = services.GetRequiredService<MicroserviceOptions.DorsanexMicroserviceOptions>();
            // The host is read when the mapper is built. Since a mapper is built for each next
            // link, each link uses the current gateway setting.
            var proxyHost = services.GetRequiredService<Microsoft.Extensions.Options.IOptionsMonitor<GatewayOptions>>().CurrentValue.Host;

            return (UriBuilder builder) =>
            {
                // If Host is not an absolute URI, the link keeps its own scheme, host and port,
                // and only the path is prefixed.
                if (Uri.TryCreate(proxyHost, UriKind.Absolute, out var parsedProxyUri))
                {
                    builder.Scheme = parsedProxyUri.Scheme;
                    builder.Host = parsedProxyUri.Host;
                    builder.Port = parsedProxyUri.Port;
                }

                builder.Path = $"/{microserviceOptions.Name}{builder.Path}";
                return builder.Uri;
            };
        }
    }
}
