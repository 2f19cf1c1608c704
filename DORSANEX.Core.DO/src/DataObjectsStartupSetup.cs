/*
 * Registers the Lanlafen ORM-backed data layer in a service collection. This covers the domain
 * configuration, a scoped database context, generic repositories, notification and options
 * services, and the mappings for the built-in application options and gateway security entities.
 * All of this registration happens in the constructor; the public With methods return the same
 * instance so further calls can be chained. The domain configuration is built lazily from a
 * builder delegate that each RegisterDomainEntity call wraps, so every wrapped entity assembly is
 * added when the singleton is first resolved.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Domain;
using DORSANEX.Core.DO.Options;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Gateway;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Notification;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Tests.ApplicationPipeline;
using DORSANEX.Core.Tracing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Lanlafen.Orm.Configuration;

namespace DORSANEX.Core.DO;

public class DataObjectsStartupSetup
{
    private readonly IServiceCollection services;
    private readonly CoreDependencyInjection coreDependencyInjection;

    /// <summary>
    /// Mutable holder shared with the singleton factory registered below, which lets the builder be
    /// replaced after that registration.
    /// </summary>
    private class DatabaseConfigurationContainer
    {
        public Func<IServiceProvider, DomainConfiguration> configurationBuilder;
    }

    private readonly DatabaseConfigurationContainer databaseConfiguration = new();

    public DataObjectsStartupSetup(
        IServiceCollection services,
        Func<IServiceProvider, DomainConfiguration> configuration)
    {
        this.services = services ?? throw new ArgumentNullException(nameof(services));

        if (configuration is null)
        {
            throw new ArgumentNullException(nameof(configuration));
        }

        this.coreDependencyInjection = new CoreDependencyInjection(services)
           .RegisterEventNotificationInfrastructure()
           .RegisterScopeFactory();

        this.databaseConfiguration.configurationBuilder = configuration;

        // The lambda reads the container at resolution time rather than now, so the wrappers added
        // later in this constructor are included. Because it is a singleton, it is built only
        // once, on first resolution.
        services.AddSingleton(x => this.databaseConfiguration.configurationBuilder(x));

        services.AddSingleton<IDomainConfigurationProvider, DomainConfigurationProvider>();

        services.AddSingleton<IDomainProvider, DomainProvider>();

        services.AddScoped(
            typeof(IRepository<>),
            typeof(DataObjectsRepository<>));
        
        services.AddScoped(
            typeof(IRepositoryCacheInitializer<>),
            typeof(DataObjectsRepositoryCacheInitializer<>));

        // TryAdd keeps any validator already registered; this one is only a default.
        services.TryAdd(
            new ServiceDescriptor(
                serviceType: typeof(IDIScopeValidator),
                implementationType: typeof(MSDIScopeValidator),
                lifetime: ServiceLifetime.Transient));

        services.AddScoped<DatabaseSessionPolicy>();

        services.AddScoped<DatabaseContext>();

        // Forwards to the scoped DatabaseContext, so IDatabaseContext and IRequestContext resolve
        // to the same instance within a scope.
        services.AddScoped<IDatabaseContext>(
            x => x.GetRequiredService<DatabaseContext>());

        // Replace removes an existing IRequestContext registration, if there is one, before adding
        // this forwarding one.
        services.Replace(
            new ServiceDescriptor(
                serviceType: typeof(IRequestContext),
                factory: x => x.GetRequiredService<DatabaseContext>(),
                lifetime: ServiceLifetime.Scoped));

        services.AddScoped<IRepositoryAdapter, RepositoryAdapter>();

        this.RegisterDomainEntity<ApplicationOptions>();

        this.WithDorsanexMapping<
            ApplicationOptionsMapSetup,
            global::DORSANEX.Core.Options.ApplicationOptionsDto,
            ApplicationOptions>();

        this.WithDataObjectsOptionsStorage<GatewayOptions>();

        // Replace overrides any earlier registration of the non-generic and the open generic
        // notification services with the transactional implementations.
        services.Replace(
            new ServiceDescriptor(
                serviceType: typeof(INotificationService),
                implementationType: typeof(TransactionalNotificationService),
                lifetime: ServiceLifetime.Scoped));

        services.Replace(
            new ServiceDescriptor(
                serviceType: typeof(INotificationService<>),
                implementationType: typeof(TransactionalNotificationService<>),
                lifetime: ServiceLifetime.Scoped));

        this.RegisterGatewaySecurityTokenProvider();

        services.AddSingleton<IOrmCommandTracerProvider, OrmCommandTracerProvider>(); 
    }

    public DataObjectsStartupSetup WithDataObjectsOptionsStorage<TOptions>()
        where TOptions : class, new()
    {
        this.coreDependencyInjection.RegisterOptionsInfrastructure<TOptions>();

        // This runs after RegisterOptionsInfrastructure so that the singleton provider takes the
        // place of any provider registered for TOptions there.
        this.services.Replace(
            new ServiceDescriptor(
                serviceType: typeof(global::DORSANEX.Core.Options.IOptionsProvider<TOptions>),
                implementationType: typeof(DataObjectsOptionsProvider<TOptions>),
                lifetime: ServiceLifetime.Singleton));

        return this;
    }

    private void RegisterGatewaySecurityTokenProvider()
    {
        this.RegisterDomainEntity<DORSANEX.Core.DO.Gateway.GatewaySecurity>();

        this.WithDorsanexMapping<
            DORSANEX.Core.DO.Gateway.GatewaySecurityMapSetup,
            DORSANEX.Core.DO.Gateway.GatewaySecurityDto,
            DORSANEX.Core.DO.Gateway.GatewaySecurity>();
    }

    private void RegisterDomainEntity<TEntity>()
    {
        var currentConfiguration = this.databaseConfiguration.configurationBuilder;

        // Each call captures the previous builder and chains onto it. The final delegate therefore
        // runs the caller's configuration first, then registers each entity assembly in the order
        // the calls were made.
        this.databaseConfiguration.configurationBuilder = x =>
        {
            var configuration = currentConfiguration(x);

            if (configuration is null)
            {
                throw new InvalidOperationException($"Unable to build domain configuration");
            }

            // Registers the whole assembly that contains TEntity, not only that type.
            configuration.Types.Register(typeof(TEntity).Assembly);

            return configuration;
        };
    }

    public DataObjectsStartupSetup WithDorsanexMapping<TMapper, TDto, TEntity>()
        where TMapper : MapSetup<TEntity, TDto>
        where TDto : class, IIdContainer
        where TEntity : class, IIdContainer
    {
        // Delegates to the service collection extension and returns this instance for chaining.
        this.services.WithDorsanexMapping<TMapper, TDto, TEntity>();

        return this;
    }
}
