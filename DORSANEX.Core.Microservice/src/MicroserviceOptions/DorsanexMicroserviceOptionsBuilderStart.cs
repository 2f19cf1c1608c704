/*
 * First stage of the builder chain. It holds the non-null service collection, and WithGuid passes
 * it on with the Guid to the next stage.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.Core.Microservice.MicroserviceOptions
{
    public class DorsanexMicroserviceOptionsBuilderStart
    {
        private readonly IServiceCollection services;

        public DorsanexMicroserviceOptionsBuilderWithGuid WithGuid(Guid microserviceGuid)
        {
            return new DorsanexMicroserviceOptionsBuilderWithGuid(microserviceGuid, this.services);
        }

        public DorsanexMicroserviceOptionsBuilderStart(IServiceCollection services)
        {
            this.services = services ?? throw new ArgumentNullException(nameof(services));
        }
    }
}
