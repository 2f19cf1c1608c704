/*
 * Final stage of the builder chain, which collects root routes and exposed options types and turns
 * them into DorsanexMicroserviceOptions. Each route goes straight into a set. Each
 * WithExposedOptions<T> records T for the options controllers and also queues a deferred
 * infrastructure registration. Build creates the options object first and only then runs the
 * queued registrations against the service collection, in the order they were added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Microservice.Descriptors;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.Core.Microservice.MicroserviceOptions;

public class DorsanexMicroserviceOptionsBuilderEnd
{
    private readonly CoreDependencyInjection coreRegistration;
    private Guid microserviceGuid;
    private string microserviceName;
    private HashSet<BaseRouteDescriptor> rootRoutes = new ();
    /// <summary>
    /// The list is never cleared, so each call to Build runs every queued registration again.
    /// </summary>
    private List<Action> Registrations = new ();
    private OptionsControllers optionsControllers = new ();

    public DorsanexMicroserviceOptionsBuilderEnd(IServiceCollection services, Guid microserviceGuid, string microserviceName)
    {
        this.microserviceGuid = microserviceGuid;
        this.microserviceName = microserviceName ?? throw new ArgumentNullException(nameof(microserviceName));
        coreRegistration = new CoreDependencyInjection(services ?? throw new ArgumentNullException(nameof(services)));
    }

    public DorsanexMicroserviceOptionsBuilderEnd WithRootRoutes(BaseRouteDescriptor route, params BaseRouteDescriptor[] routes)
    {
        if (route == null)
            throw new ArgumentNullException(nameof(route));
        // The single route is appended after the params array, so WithRootRoutes(a, b, c) forwards
        // [b, c, a]. A null params array counts as empty, and a route equal to one already added
        // is dropped by the set.
        return WithRootRoutes(Enumerable.Concat(routes ?? Array.Empty<BaseRouteDescriptor>(), new[] {route}).ToArray());
    }

    public DorsanexMicroserviceOptionsBuilderEnd WithRootRoutes(BaseRouteDescriptor[] routes)
    {
        if (routes == null)
            throw new ArgumentNullException(nameof(routes));

        foreach (var route in routes)
            rootRoutes.Add(route);

        return this;
    }

    public DorsanexMicroserviceOptionsBuilderEnd WithExposedOptions<T>() where T : class, new()
    {
        Registrations.Add(() => coreRegistration.RegisterOptionsInfrastructure<T>());
        optionsControllers.TryAdd<T>();
        return this;
    }

    internal virtual DorsanexMicroserviceOptions Build()
    {
        var dto = new DorsanexMicroserviceOptions(microserviceName, microserviceGuid, rootRoutes.ToArray(),
            optionsControllers);
        Registrations.ForEach(registration => registration.Invoke());

        return dto;
    }
}
