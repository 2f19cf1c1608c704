/*
 * Second stage of the builder chain. It carries the Guid and the service collection, and once
 * WithName receives a non-null name, it creates the final stage that collects routes and options.
 */
using System;
using DORSANEX.Core.Exceptions;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.Core.Microservice.MicroserviceOptions;

public class DorsanexMicroserviceOptionsBuilderWithGuid
{
    private Guid microserviceGuid;
    private readonly IServiceCollection services;

    public DorsanexMicroserviceOptionsBuilderWithGuid(Guid microserviceGuid, IServiceCollection services)
    {
        this.microserviceGuid = microserviceGuid;
        this.services = services ?? throw new ArgumentNullException(nameof(services));
    }

    public DorsanexMicroserviceOptionsBuilderEnd WithName(string microserviceName)
    {
        // Rejected here with this stage's parameter name, before the final stage is constructed.
        if (microserviceName == null)
            throw new ArgumentNullException(nameof(microserviceName));
        return new DorsanexMicroserviceOptionsBuilderEnd(services, microserviceGuid, microserviceName);
    }
}
