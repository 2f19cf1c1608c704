/*
 * Returns the host API address: the configured microservice value is used when set, and only when
 * it is null is the Host from the gateway options read. The gateway options are read through the
 * in-scope executor rather than held directly.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Gateway;
using DORSANEX.Core.Microservice.Options;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace DORSANEX.Core.Microservice.Http
{
    /// <summary>
    /// Сервис для получения адреса основного API хоста.
    /// </summary>
    public class HostApiUrlResolver : IHostApiUrlResolver
    {
        private readonly IOptions<Options.MicroserviceOptions> microserviceOptions;
        private readonly IInScopeExecutor<IOptionsSnapshot<GatewayOptions>> gatewayOptions;

        /// <inheritdoc />
        public string Resolve()
        {
            // An empty HostApiAddress is not null, so it is returned as is. The null-forgiving
            // operator only suppresses the nullable warning, so a missing gateway Host can still
            // come back as null.
            return microserviceOptions.Value.HostApiAddress 
                ?? gatewayOptions.ExecuteRead(snapshot => snapshot.Value.Host)!;
        }

        /// <summary />
        public HostApiUrlResolver(IOptions<Options.MicroserviceOptions> microserviceOptions, 
            IInScopeExecutor<IOptionsSnapshot<GatewayOptions>> gatewayOptions)
        {
            this.microserviceOptions = microserviceOptions;
            this.gatewayOptions = gatewayOptions;
        }
    }
}
