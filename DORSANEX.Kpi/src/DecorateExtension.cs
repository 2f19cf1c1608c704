/*
 * Makes resolving T return a TImp that wraps the implementation registered before it. A closed
 * registration of T is replaced at the same index by a factory that builds the inner object from
 * the old descriptor and hands it to TImp's constructor. Otherwise, a matching open generic
 * registration is closed over T's type arguments, and a decorator descriptor is inserted after it.
 */
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.Kpi;

public static class DecorateExtension
{
    public static IServiceCollection Decorate<T, TImp>(this IServiceCollection serviceCollection)
        where T : class
        where TImp : class, T
    {
        // Only the last registration for T is decorated, because that is the one a single resolve
        // of T returns.
        var service =
            serviceCollection.LastOrDefault(d => d.ServiceType == typeof(T));

        if (service is not null)
        {
            var pos = serviceCollection.IndexOf(service);

            // Keeping the index and lifetime preserves order. The inner object comes from the old
            // descriptor, not from resolving T, so the factory does not call itself.
            serviceCollection[pos] = WithFactory(service,
                isp => ActivatorUtilities.CreateInstance(isp, typeof(TImp), GetInstance(isp, service)));

            return serviceCollection;
        }

        var genericService =
            serviceCollection.LastOrDefault(d => d.ServiceType.IsGenericTypeDefinition &&
                                                 d.ServiceType == typeof(T).GetGenericTypeDefinition());
        if (genericService is not null)
        {
            var pos = serviceCollection.IndexOf(genericService);

            var decorator = ServiceDescriptor.Describe(typeof(T), isp =>
            {
                var inner =
                    ActivatorUtilities.GetServiceOrCreateInstance(isp,
                        genericService.ImplementationType!.MakeGenericType(typeof(T).GetGenericArguments()));
                return ActivatorUtilities.CreateInstance(isp, typeof(TImp), inner);
            }, genericService.Lifetime);

            // The open generic entry stays, so other closed types still resolve undecorated.
            serviceCollection.Insert(pos + 1, decorator);

            return serviceCollection;
        }

        throw new InvalidOperationException("No registered type found for decoration");
    }

    /// <summary>
    /// Rebuilds the wrapped object by checking instance, then type, then factory.
    /// </summary>
    private static object GetInstance(IServiceProvider provider, ServiceDescriptor descriptor)
    {
        if (descriptor.ImplementationInstance is not null)
        {
            return descriptor.ImplementationInstance;
        }

        if (descriptor.ImplementationType is not null)
        {
            return ActivatorUtilities.GetServiceOrCreateInstance(provider, descriptor.ImplementationType);
        }

        return descriptor.ImplementationFactory!(provider);
    }

    private static ServiceDescriptor WithFactory(ServiceDescriptor descriptor,
        Func<IServiceProvider, object> factory) =>
        ServiceDescriptor.Describe(descriptor.ServiceType, factory, descriptor.Lifetime);
}
