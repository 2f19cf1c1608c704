/*
 * Sets up the Audit microservice host. ConfigureServices registers the shared microservice
 * infrastructure with its JSON settings, authorization, events, ORM-backed data objects, bound
 * options, hosted services, Swagger, localization and a license predicate. Configure then adds the
 * matching middleware. BuildDomainConfiguration is passed as a factory, so it reads connection
 * options from the built provider rather than from raw configuration.
 */
using DORSANEX.Audit.Options;
using DORSANEX.CommonServices.ClearService;
using DORSANEX.Core;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Microservice.Configurations.Startup;
using DORSANEX.Core.Microservice.Descriptors;
using DORSANEX.Core.Microservice.Hosting;
using DORSANEX.Core.Microservice.Startup;
using DORSANEX.Audit.Mappings;
using DORSANEX.Audit.Services;
using DORSANEX.Audit.Common.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Localization;
using Microsoft.OpenApi.Models;
using Lanlafen.DORSANEX.Hosting.Configuration;
using Lanlafen.DORSANEX.LicenseManagement;
using Lanlafen.DORSANEX.Swagger;
using Newtonsoft.Json;
using System;
using DORSANEX.Core.Grid;
using DORSANEX.Audit.HostedServices;
using Microsoft.AspNetCore.Hosting;
using Lanlafen.Orm.Configuration;
using DORSANEX.Core.DO;

namespace DORSANEX.Audit;

public class Startup
{
    private readonly IConfiguration configuration;

    public Startup(IConfiguration configuration)
    {
        this.configuration = configuration;
    }

    private void AddOptions(IServiceCollection services)
    {
        // Binds from the root configuration, and lets the binder also set properties with
        // non-public setters.
        services.Configure<UserActionsLogOptions>(configuration, x => x.BindNonPublicProperties = true);
        // Lets consumers take UserActionsLogOptions directly instead of IOptions; being a
        // singleton, it is read once per container.
        services.AddSingleton(x => x.GetService<Microsoft.Extensions.Options.IOptions<UserActionsLogOptions>>().Value);
        // Exposes the DatabaseConnection property as its own singleton, resolved through the
        // registration above.
        services.AddSingleton(x => x.GetService<UserActionsLogOptions>().DatabaseConnection);
        // Replaces the default monitor caches for the two option types that are also stored
        // through data objects further down.
        services.AddSingleton<Microsoft.Extensions.Options.IOptionsMonitorCache<QueuesOptions>, CustomOptionsCache<QueuesOptions>>();
        services.AddSingleton<Microsoft.Extensions.Options.IOptionsMonitorCache<StorageCleaningOptions>, CustomOptionsCache<StorageCleaningOptions>>();
    }

    private void AddStartables(IServiceCollection services)
    {
        // Hosted services are started in registration order, so StartupClearService starts before
        // RabbitMQListener.
        services.AddHostedService<StartupClearService>();
        services.AddHostedService<RabbitMQListener>();
    }

    private DomainConfiguration BuildDomainConfiguration(IServiceProvider provider)
    {
        var options = provider.GetService<DatabaseConnectionOptions>();
        // A null or empty ConnectionString selects the URL constructor; otherwise Provider and
        // ConnectionString are used together.
        var configuration = string.IsNullOrEmpty(options.ConnectionString) ? new DomainConfiguration(options.ConnectionUrl) : new DomainConfiguration(options.Provider, options.ConnectionString);
        configuration.UpgradeMode = Lanlafen.Orm.DomainUpgradeMode.Perform;
        // Adds a session named "System" whose commands default to a timeout of 60000.
        configuration.Sessions.Add(new SessionConfiguration("System") { DefaultCommandTimeout = 60000 });
        // Registers every persistent type from the assemblies holding ClearJournalEntity and
        // UserAction.
        configuration.Types.Register(typeof(ClearJournalEntity).Assembly);
        configuration.Types.Register(typeof(DORSANEX.Audit.Entities.UserAction).Assembly);
        return configuration;
    }

    public void ConfigureServices(IServiceCollection services)
    {
        services.AddDorsanexMicroserviceInfrastructure(x => x
            .WithGuid(Constants.Guid)
            .WithName("Audit")
            .WithRootRoutes(new HttpRouteDescriptor("api"))
            .WithExposedOptions<QueuesOptions>(), mvcOptions =>
        {
            mvcOptions.AddNewtonsoftJson(options =>
            {
                options.SerializerSettings.Converters.Add(new GridRequestJsonConverter());
                options.SerializerSettings.Converters.Add(new DateTimeOffsetJsonConverter());
                // With TypeNameHandling.None on the next line, no type names are written or read,
                // so this format setting is not applied.
                options.SerializerSettings.TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Full;
                options.SerializerSettings.TypeNameHandling = TypeNameHandling.None;
                // DateTime values are converted to local time when serialized and deserialized.
                options.SerializerSettings.DateTimeZoneHandling = DateTimeZoneHandling.Local;
                // Properties that would re-enter an object already being serialized are skipped
                // instead of throwing.
                options.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            });
        })
            .WithDorsanexAuthorization(x => x.WithDataObjectGatewaySecurityTokenProvider().WithPermissionsContainer(typeof(Permissions)))
            .WithDorsanexEvents()
            .WithCustomDorsanexEntityService<UserSessionRecordModel, UserSessionRecordService>();

        services.AddDorsanexDataObjects(BuildDomainConfiguration)
            .WithDataObjectsOptionsStorage<QueuesOptions>()
            .WithDataObjectsOptionsStorage<StorageCleaningOptions>()
        ;

        services.AddUserActionsLogDomain();

        AddOptions(services);
        AddStartables(services);

        services.AddDorsanexSwagger(new OpenApiInfo
        {
            Title = "Audit",
            Version = typeof(Startup).Assembly.GetName().Version.ToString(),
        });

        // Scoped, so each request scope gets its own instance.
        services.AddScoped<IThreadSafeEntityService<UserSessionRecordModel>, ThreadSafeUserSessionService>();

        services.AddLocalization(x => x.ResourcesPath = "Localization");
        // Open generic registration: each ILocalizationService<T> resolves to one CoreLocalizer<T>
        // singleton per T.
        services.AddSingleton(typeof(ILocalizationService<>), typeof(CoreLocalizer<>));
     
        // The comparison is ordinal and case-sensitive, so "true" or "TRUE" counts as disabled.
        services.AddLicense("Audit", license => license.Audit.Enabled == "True");
    }

    public void Configure(IApplicationBuilder app)
    {
        // These calls fix the pipeline order, so each piece of middleware runs after the ones
        // added before it.
        app.UseDorsanexMiddleware();
        app.UseDorsanexSwagger("Audit");
        app.UseDorsanexAuthorization();
        app.UseDorsanexMicroserviceInfrastructure();
    }
}
