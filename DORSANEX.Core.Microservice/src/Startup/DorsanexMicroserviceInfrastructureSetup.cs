/*
 * Registers the base services of a DORSANEX microservice host. It builds the options from the
 * caller's builder, registers core event and scope infrastructure, and sets up MVC with a global
 * transaction filter and OData. It also registers controllers from every loaded assembly plus the
 * generic settings controllers, and a set of default singletons. The constructor keeps the service
 * collection and MVC builder in fields so the chained methods can add to them. WithDorsanexEvents
 * registers event subscribers found by reflection. WithDorsanexAuthorization adds permission
 * options, swaps the placeholder descriptor service and sets up JWT bearer authentication with one
 * policy per permission.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using DORSANEX.Core.EventHandling;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Microservice.Authorization;
using DORSANEX.Core.Microservice.AuthorizationOptions;
using DORSANEX.Core.Microservice.Context;
using DORSANEX.Core.Microservice.Descriptors.Services;
using DORSANEX.Core.Microservice.Http;
using DORSANEX.Core.Microservice.Middleware;
using DORSANEX.Core.Microservice.MicroserviceOptions;
using DORSANEX.Core.Microservice.Permissions.Providers;
using DORSANEX.Core.Options;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNet.OData.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using NSwag.Generation.AspNetCore;

namespace DORSANEX.Core.Microservice.Startup;

/// <summary>
/// The constructor registers the base services; WithDorsanexEvents and WithDorsanexAuthorization are optional
/// steps chained after it.
/// </summary>
public class DorsanexMicroserviceInfrastructureSetup
{
    private readonly IServiceCollection services;
    private readonly IMvcBuilder mvcBuilder;

    /// <summary>
    /// Only assemblies already loaded into the AppDomain when this runs become application parts,
    /// so controllers in assemblies loaded later are not picked up.
    /// </summary>
    private void RegisterGenericOptionsControllers(IMvcBuilder mvcBuilder, DorsanexMicroserviceOptions options)
    {
        var assemblies = AppDomain.CurrentDomain.GetAssemblies();

        foreach (var assembly in assemblies)
            mvcBuilder.AddApplicationPart(assembly);

        // The closed OptionsController<T> of each exposed settings type is not found by scanning
        // the parts, so it is added as a controller type of its own.
        mvcBuilder.ConfigureApplicationPartManager(manager => manager.FeatureProviders.Add(
            new RuntimeContollersFeature(options.OptionsControllers.Select(x => x.OptionsController))));

        // This fills the controller feature at the moment of the call and registers each
        // controller found as a service, so the parts and the feature provider above must be added
        // first.
        mvcBuilder.AddControllersAsServices();
    }

    public DorsanexMicroserviceInfrastructureSetup(IServiceCollection services,
        Func<DorsanexMicroserviceOptionsBuilderStart, DorsanexMicroserviceOptionsBuilderEnd> optionsBuilder,
        Action<IMvcBuilder> mvcOptionsBuilder = null)
    {
        if (services == null)
            throw new ArgumentNullException(nameof(services));

        if (optionsBuilder == null)
            throw new ArgumentNullException(nameof(optionsBuilder));

        // Gateway settings are appended after the caller's chain, so they are exposed whatever the
        // caller configured.
        var options = optionsBuilder(new DorsanexMicroserviceOptionsBuilderStart(services))
            .WithExposedOptions<Gateway.GatewayOptions>()
            .Build();

        // The options must be built before RegisterGenericOptionsControllers, which reads
        // OptionsControllers from them.
        services.AddSingleton(options);

        new DependencyInjection.CoreDependencyInjection(services)
            .RegisterEventNotificationInfrastructure()
            .RegisterScopeFactory();

        // TryAdd keeps an IRequestContext registered before this constructor runs.
        services.TryAddScoped<IRequestContext, BasicRequestContext>();

        var mvcBuilder = services.AddMvc(x =>
        {
            // Routes are served through the MVC router instead of endpoint routing, and every
            // action passes through the transaction filter.
            x.EnableEndpointRouting = false;
            x.Filters.Add<TransactionCompletionFilterAttribute>();
        });

        services.AddOData();

        // The caller's callback runs before controllers are registered as services, so parts or
        // providers it adds are included.
        if (mvcOptionsBuilder != null)
            mvcOptionsBuilder(mvcBuilder);

        RegisterGenericOptionsControllers(mvcBuilder, options);

        // Placeholder that WithDorsanexAuthorization replaces with the real descriptor service.
        services.AddSingleton<IPermissionDescriptorService, EmptyPermissionDescriptorService>();
        services.AddSingleton<IApplicationDescriptorService, ApplicationDescriptorService>();

        // The plain Add registrations here can be overridden by registering the same service
        // later, since the container resolves the last one, while the TryAdd ones give way to
        // registrations made earlier.
        services.AddSingleton<ILocalizationService, NullLocalizationService>();
        services.TryAddSingleton<INetworkService, NetworkService>();
        services.TryAddSingleton<IApplicationVersionProvider, ApplicationVersionProvider>();
        // Open generic registration: each closed OptionsChangeTokenSource<T> is its own singleton
        // per T.
        services.AddSingleton(typeof(OptionsChangeTokenSource<>));
        services.AddSingleton<IHttpClientHandlerFactory, HttpClientHandlerFactory>();
        // An unnamed ILogger is served as a logger with category "DORSANEX".
        services.AddSingleton<ILogger>(x => x.GetRequiredService<ILoggerFactory>().CreateLogger("DORSANEX"));
        services.AddSingleton<IDateTimeOffsetProvider, DateTimeOffsetProvider>();
        services.AddSingleton<IHostApiUrlResolver, HostApiUrlResolver>();
        
        this.services = services;
        this.mvcBuilder = mvcBuilder;
    }

    /// <summary>
    /// Runs further MVC setup, such as serializer settings, on the builder the constructor made.
    /// </summary>
    public DorsanexMicroserviceInfrastructureSetup WithMvcOptions(Action<IMvcBuilder> mvcOptionsBuilder)
    {
        // A null callback is ignored. This runs after the constructor registered controllers as
        // services, so parts added here are not among them.
        mvcOptionsBuilder?.Invoke(mvcBuilder);
        return this;
    }

    /// <summary>
    /// Scans every loaded assembly for concrete IEventSubscriber types and registers each as scoped
    /// under its own type and under the IEventSubscriber&lt;&gt; interfaces it implements.
    /// </summary>
    public DorsanexMicroserviceInfrastructureSetup WithDorsanexEvents()
    {
        var subscriberType = typeof(IEventSubscriber);
        var genericSubscriberType = typeof(IEventSubscriber<>);

        var subscribers =
            AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(x => x.GetTypes())
                .Where(x => subscriberType.IsAssignableFrom(x)
                            && !x.IsInterface
                            && !x.IsAbstract);

        // The open SubscriberProxy<,> is skipped, even under its own type.
        foreach (var subscriber in subscribers.Where(x => x != typeof(SubscriberProxy<,>)))
        {
            services.AddScoped(subscriber);

            foreach (var interfaceType in subscriber.GetInterfaces()
                         .Where(x => x.IsGenericType && x.GetGenericTypeDefinition() == genericSubscriberType))
                if (subscriber.IsGenericType)
                {
                    // An open generic subscriber is mapped only when the interface's argument is
                    // one of its own type parameters and it has at most one parameter. For
                    // example, Foo<T> : IEventSubscriber<T> lets IEventSubscriber<Order> resolve
                    // Foo<Order>, while Foo<T> : IEventSubscriber<Order> is not mapped.
                    if (interfaceType.GetTypeInfo().GenericTypeArguments[0].IsGenericParameter &&
                        subscriber.GetTypeInfo().GenericTypeParameters.Length <= 1)
                        services.AddScoped(genericSubscriberType, subscriber);
                }
                else
                {
                    // Each closed interface gets its own registration, so within one scope the
                    // instance resolved through an interface is not the one resolved through the
                    // subscriber's own type.
                    services.AddScoped(interfaceType, subscriber);
                }
        }

        return this;
    }

    public DorsanexMicroserviceInfrastructureSetup WithDorsanexAuthorization(
        Func<DorsanexAuthorizationOptionsBuildStart, DorsanexAuthorizationOptionsBuildEnd> configure)
    {
        // The core permissions container is always appended after the caller's configuration.
        var options = configure(new DorsanexAuthorizationOptionsBuildStart())
            .WithPermissionsContainer(typeof(CorePermissions))
            .Build(services);

        services.AddSingleton(options);

        // Replace removes the first IPermissionDescriptorService registration, which is the empty
        // placeholder the constructor added.
        services.Replace(new ServiceDescriptor(typeof(IPermissionDescriptorService), typeof(PermissionDescriptorService),
            ServiceLifetime.Singleton));

        services.AddSingleton<IRequiredPermissionsProvider, PermissionsFromControllersProvider>();

        // Inside the lambda, services is the built service provider, not the field; the handler
        // comes from the registered IHttpClientHandlerFactory.
        services.AddHttpClient<GatewayCookiesProvider>()
            .ConfigurePrimaryHttpMessageHandler(services =>
                services.GetRequiredService<IHttpClientHandlerFactory>().BuildDefault());

        services.AddSingleton<IGatewayCookiesProvider, GatewayCookiesProvider>();

        services.AddSingleton<IGatewaySecurityService, GatewaySecurityService>();

        // "DORSANEX" is both the default scheme and the bearer scheme; tokens need this issuer and
        // audience and must be signed with the shared key.
        services.AddAuthentication("DORSANEX")
            .AddJwtBearer("DORSANEX", cfg =>
            {
                cfg.TokenValidationParameters = new TokenValidationParameters
                {
                    ValidIssuer = "DORSANEX gateway",
                    ValidAudience = "Any DORSANEX microservice",
                    IssuerSigningKey = JsonWebTokenSigningKey.Key
                };
            });

        // Each permission key becomes a policy of that name requiring a claim of that type with
        // any value. Distinct drops repeated entries, and an entry whose key was already added
        // replaces that policy.
        services.AddAuthorization(cfg =>
        {
            foreach (var item in options.AvailablePermissions.Distinct())
                cfg.AddPolicy(item.Key, x => x.RequireClaim(item.Key));
        });

        return this;
    }
}
