/*
 * Configures the KPI web host before it is built. It registers the DORSANEX microservice
 * infrastructure, authorization, events and Serilog logging, then adds configuration sources in
 * override order: persisted app settings, then environment variables, then the command line. It
 * then wires the data-object domain, the KPI services, Swagger, MVC, the options bindings,
 * localization, licensing and Windows-service hosting. The domain configuration is built lazily
 * from the bound MicroserviceOptions when the data-object layer asks for it. AddKpiServices
 * registers the API clients, storage types, report builders, MediatR handlers and the three hosted
 * workers.
 */
using DORSANEX.All.ServiceDefaults;
using DORSANEX.Core.Configuration;
using DORSANEX.Core.DO;
using DORSANEX.Core.Gateway;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Microservice.Http;
using DORSANEX.Core.Microservice.MicroserviceOptions;
using DORSANEX.Core.Microservice.Options;
using DORSANEX.Core.Microservice.Startup;
using DORSANEX.Core.Microservice;
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.EventHandlers;
using DORSANEX.Kpi.InfluxStorage;
using DORSANEX.Kpi.Infrastructure;
using DORSANEX.Kpi.Mappers;
using DORSANEX.Kpi.Options;
using DORSANEX.Kpi.Properties;
using DORSANEX.Kpi.Reports;
using DORSANEX.Core.Odata.ModelFactory;
using DORSANEX.Kpi.Runtime;
using DORSANEX.Kpi.Services;
using DORSANEX.Kpi.Entities.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.OpenApi.Models;
using Lanlafen.DORSANEX.Core.Startup;
using Lanlafen.DORSANEX.LicenseManagement;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using ServiceFolderProviderExtensions = DORSANEX.Core.Configuration.ServiceFolderProviderExtensions;
using Lanlafen.DORSANEX.Swagger;
using DorsanexMicroserviceOptionsBuilderStart = DORSANEX.Core.Microservice.MicroserviceOptions.DorsanexMicroserviceOptionsBuilderStart;
using DorsanexMicroserviceOptionsBuilderEnd = DORSANEX.Core.Microservice.MicroserviceOptions.DorsanexMicroserviceOptionsBuilderEnd;
using Microsoft.FeatureManagement;
using DORSANEX.Core.Microservice.Logging;
using DORSANEX.Core.Microservice.Descriptors;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Hosting.WindowsServices;
using Options = Microsoft.Extensions.Options.Options;
using System.Net.Http;

namespace DORSANEX.Kpi;

public static class WebApplicationBuilderExtensions
{
    public static WebApplicationBuilder SetupBuilder(this WebApplicationBuilder builder, string[] args)
    {
        var services = builder.Services;

        // Declares the module's identity and its two root routes, ui and "api", for every HTTP
        // method. It also switches MVC to Newtonsoft JSON and enables gateway-token authorization
        // checked against the Permissions type.
        builder.Services.AddDorsanexMicroserviceInfrastructure(opts =>
                opts.WithGuid(Constants.ModuleGuid).WithName(Constants.ServiceName)
                        .WithRootRoutes(new HttpRouteDescriptor(Constants.ui, MicroserviceHttpMethod.All),
                        new HttpRouteDescriptor("api", MicroserviceHttpMethod.All)),
                mvcBuilder =>
                    mvcBuilder.AddNewtonsoftJson())
            .WithDorsanexAuthorization(opts =>
                opts.WithDataObjectGatewaySecurityTokenProvider().WithPermissionsContainer(typeof(Permissions)))
            .WithDorsanexEvents();

        builder.Services.AddScoped<ConfigurationsService>();

        builder.AddSerilog(Constants.FullServiceName,logFileName: "DorsanexKpi");
        // Serilog's settings add the sink that lists the log messages at odata/LogMessages.
        builder.Configuration.AddInMemoryCollection(new Dictionary<string, string>
        {
            ["Serilog:WriteTo:Diagnostics:Name"] = "Sink",
            ["Serilog:WriteTo:Diagnostics:Args:sink"] = typeof(DiagnosticService.DiagnosticSink).AssemblyQualifiedName
        });

        // Its Folder is also where the persisted app settings below are read from.
        var serviceFolderProvider = new DefaultServiceFolderProvider(Constants.FullServiceName);
        services.AddServiceFolderProvider(serviceFolderProvider);

        // Sources added later override earlier ones, so a command-line value beats an environment
        // variable, which beats the persisted settings.
        builder.Configuration.AddPersistedAppSettingsJson(serviceFolderProvider.Folder);
        builder.Configuration.AddEnvironmentVariables();
        builder.Configuration.AddCommandLine(args);

        // The domain is configured through a callback that runs only when the service provider
        // asks for it, after options are bound.
        services.AddDorsanexDataObjects(BuildDomainConfiguration);
        services.AddKpiDomain();
        services.AddFeatureManagement();

        AddKpiServices(services);

        services.AddDorsanexSwagger(new OpenApiInfo
        {
            Title = Constants.ServiceName,
            Version = typeof(Program).Assembly.GetName().Version.ToString()
        });
        // Endpoint routing is switched off because the application pipeline uses UseMvc with an
        // OData route, which needs the legacy MVC router.
        services.AddMvc(options => { options.EnableEndpointRouting = false; });

        builder.ConfigureOptions();

        builder.Services.AddDorsanexLocalization();
        builder.Services.AddSingleton(typeof(ILocalizationService<>), typeof(CoreLocalizer<>));

        // The license check compares the exact string "True", so a setting of "true" leaves the
        // module unlicensed.
        services.AddLicense(Constants.ServiceName, x => x.KPI.Enabled == "True");
        
        services.AddNswag();
        // When the process is not started as a Windows service this call leaves hosting unchanged.
        builder.Host.UseWindowsService();
        
        return builder;
    }

    private static DomainConfiguration BuildDomainConfiguration(IServiceProvider provider)
    {
            var options = provider.GetService<IOptions<MicroserviceOptions>>();
            // Assumes MicroserviceOptions is registered; its DatabaseConnection supplies the
            // provider, the connection string and the upgrade mode.
            var connectionSettings = options!.Value.DatabaseConnection;



            // An empty or missing UpgradeMode falls back to Validate. Any other text must name a
            // DomainUpgradeMode member, since Enum.Parse throws on an unknown name.
            var domainConfiguration = new DomainConfiguration(connectionSettings.Provider, connectionSettings.ConnectionString)
            {
                UpgradeMode = string.IsNullOrEmpty(connectionSettings.UpgradeMode)
                    ? DomainUpgradeMode.Validate
                    : (DomainUpgradeMode)Enum.Parse(typeof(DomainUpgradeMode), connectionSettings.UpgradeMode)
            };
            // All entity types from the assembly that holds Entities.Configuration are registered
            // with the domain.
            domainConfiguration.Types.Register(typeof(Entities.Configuration).Assembly);
            return domainConfiguration;
    }

    private static void ConfigureOptions(this WebApplicationBuilder builder)
    {
        builder.ConfigureBaseOptions();
        // Each options class binds to the configuration section of the same name, so
        // StorageWorkerOptions supplies the storage worker's idle and work-target times.
        builder.Services.Configure<DataobjectsStorageOptions>(builder.Configuration.GetSection(nameof(DataobjectsStorageOptions)));
        builder.Services.Configure<StorageWorkerOptions>(builder.Configuration.GetSection(nameof(StorageWorkerOptions)));
        builder.Services.Configure<DorsanexApiOptions>(builder.Configuration.GetSection(nameof(DorsanexApiOptions)));

        builder.Services.Configure<ReportOptions>(builder.Configuration.GetSection(nameof(ReportOptions)));
    }

    /// <summary>
    /// Creates DorsanexAddress resolver for services that are created as singleton objects before HostApiUrls are configured
    /// </summary>
    /// <returns>Delegate that gets DorsanexAddress from DI container at execution time</returns>
    private static Func<string> CreateDorsanexAddressAccessor(IServiceProvider serviceProvider)
    {
        // The URL is resolved on every call, not cached, so callers always see the current host
        // address.
        return () => serviceProvider.GetRequiredService<IHostApiUrlResolver>().Resolve();
    }

    private static IServiceCollection AddKpiServices(this IServiceCollection services)
    {
        // These forwarders, and the two further down, resolve the concrete singletons registered
        // later. Each interface therefore shares the one instance of StorageOperationService or
        // ConfigurationExecutionService, and the factories run lazily, so registration order does
        // not matter.
        services.AddSingleton<IStorageOperationInitializer>((sp) => sp.GetRequiredService<StorageOperationService>());
        services.AddSingleton<IConfigurationExecutionInitializer>((sp) => sp.GetRequiredService<ConfigurationExecutionService>());

        // This named client is shared by DorsanexApi. The configure delegate runs each time a client is
        // created, so each client reads a fresh security token.
        services.AddHttpClient("DorsanexApi", (serviceProvider, client) =>
        {
            // The token provider comes from the authorization setup above.
            var securityTokenProvider = serviceProvider.GetService<IGatewaySecurityTokenProvider>();
            var tokenValue = securityTokenProvider.GetSecurityToken().ToString();
            // Every DorsanexApi request times out after 20 seconds.
            client.Timeout = TimeSpan.FromSeconds(20);
            client.DefaultRequestHeaders.Add("apiToken", tokenValue);
        }).SetHandlerLifetime(TimeSpan.FromMinutes(2))
            .ConfigurePrimaryHttpMessageHandler((serviceProvider) =>{
                // Handlers are rebuilt after their two-minute lifetime, so a changed
                // IgnoreCertificate setting applies to the next handler built.
                var dorsanexApiOptions = serviceProvider.GetService<IOptionsMonitor<DorsanexApiOptions>>()?.CurrentValue;

                // When DorsanexApiOptions is missing, certificate validation stays on.
                return new IgnoreInvalidCertificateHttpClientHandler(dorsanexApiOptions?.IgnoreCertificate ?? false); });

        services.AddSingleton<ApplicationFolders>();

        services.AddSingleton<IBasicValuesApi>((serviceProvider) =>
                {
                    // The options value is read once, when this singleton is created; the
                    // NormalizeInvalidResponses delegate keeps using that snapshot rather than
                    // later changes.
                    var dorsanexApiOptions = serviceProvider.GetService<IOptionsMonitor<DorsanexApiOptions>>()?.CurrentValue;
                    var dorsanexApi = new DorsanexApi(CreateDorsanexAddressAccessor(serviceProvider), serviceProvider.GetService<IHttpClientFactory>());
                    // Normalisation defaults to on when DorsanexApiOptions is absent.
                    return new ValidatingApi(dorsanexApi, serviceProvider.GetService<ILogger<ValidatingApi>>()) { NormalizeInvalidResponses = () => dorsanexApiOptions?.NormalizeInvalidResponses ?? true };
                });
        // This registers a second, separate DorsanexApi that is not wrapped in validation. It is used
        // by consumers that ask for DorsanexApi directly.
        services.AddSingleton<DorsanexApi>((serviceProvider) => new DorsanexApi(CreateDorsanexAddressAccessor(serviceProvider), serviceProvider.GetService<IHttpClientFactory>()));

        services.AddSingleton<IStorageSyncService, StorageSyncService>();
        services.AddTransient<ITotalValuesService, TotalValuesService>();
        services.AddTransient<IValuesServiceResolver, ValuesServiceResolver>();
        services.AddTransient<StorageTypeResolver>();

        // All three storage types are registered under one interface: a consumer of
        // IEnumerable<IStorageType> gets all three, while a single IStorageType resolves to the
        // last one, InfluxStorageType.
        services.AddSingleton<IStorageType, DataObjectsStorageType>();
        services.AddSingleton<IStorageType, MemoryStorageType>();
        services.AddSingleton<IStorageType, InfluxStorageType>();

        services.AddTransient<DataObjectsValueIntervalService>();

        services.AddScoped<StorageOperationServiceDependencies>();
        services.AddScoped<ConfigurationExecutionServiceDependencies>();
        
        services.AddSingleton<IStorageOperationService>((sp) => sp.GetRequiredService<StorageOperationService>());
        services.AddSingleton<IConfigurationExecutionService>((sp) => sp.GetRequiredService<ConfigurationExecutionService>());

        services.AddSingleton<StorageOperationService>();
        services.AddSingleton<ConfigurationExecutionService>();

        services.AddSingleton<KpiConfigurationBuilder>();

        services.AddScoped<ConfigurationEventsHandlerRepositories>();

        // The OData controllers reach their entities through an entity service.
        services.AddScoped(typeof(DORSANEX.Core.Services.IEntityService<>), typeof(EntityService<>));

        services.AddSingleton<ConfigurationEventsHandler>();
        services.AddSingleton<StorageOperationEventsHandler>();

        services.AddSingleton<IReportsRepository, ReportsRepository>();
        services.AddSingleton<PdfReportBuilder>();
        // Report clients get the same lazy address accessor as the API clients, since the host
        // address may not be known when these singletons are built.
        services.AddSingleton(serviceProvider => new DorsanexReportsClient(serviceProvider.GetService<IReportsRepository>(),
            CreateDorsanexAddressAccessor(serviceProvider), serviceProvider.GetService<IHttpClientFactory>()));
        // The module GUID identifies this service to the local report builder; report settings are
        // read through the options monitor.
        services.AddSingleton(serviceProvider => new LocalReportBuilder(serviceProvider.GetRequiredService<DorsanexReportsClient>(),
            serviceProvider.GetRequiredService<IOptionsMonitor<ReportOptions>>(), Constants.ModuleGuid));

        // MediatR picks up every request handler in the assembly containing
        // ConfigurationRequestsHandler.
        services.AddMediatR(config => config.RegisterServicesFromAssemblyContaining<ConfigurationRequestsHandler>());

        // Open generic tuples let a handler take a tuple of services as one dependency.
        services.AddTransient(typeof(Tuple<,>));
        services.AddTransient(typeof(Tuple<,,>));
        services.AddTransient(typeof(Tuple<,,,>));

        // The OData model of the controllers under the "odata" route.
        services.AddSingleton<IOdataModelBuilder, EdmModelBuilder>();

        // With the host's default settings, hosted services start one after another in this order.
        // ReportsNotificationWorker therefore starts only after StorageWorker has ensured the
        // default storage exists.
        services.AddHostedService<KpiWorker>();
        services.AddHostedService<StorageWorker>();
        services.AddHostedService<ReportsNotificationWorker>();
        
        return services;
    }        
}
