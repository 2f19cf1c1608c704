/*
 * Configures the Audit microservice host. Startup binds options, builds the data-object domain and
 * registers entity mappings and save services. It also registers the RabbitMQ listener, Swagger,
 * licensing, Serilog, configuration sources, cleaning and a daily task. SetupBuilder must run
 * before the application is built. SetupApplication then adds middleware in a fixed order, with
 * authorization before the microservice infrastructure.
 */
using System;
using System.Collections.Concurrent;
using DORSANEX.Audit.Common;
using DORSANEX.Audit.Common.Models;
using DORSANEX.Audit.Entities;
using DORSANEX.Audit.HostedServices;
using DORSANEX.Audit.Mappings;
using DORSANEX.Audit.Options;
using DORSANEX.Audit.Services;
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.Configuration;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO;
using DORSANEX.Core.Localization;
using DORSANEX.Core.MessageQueues.RabbitMQ;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Microservice.Descriptors;
using DORSANEX.Core.Microservice.Logging;
using DORSANEX.Core.Microservice.Options;
using DORSANEX.Core.Microservice.Startup;
using DORSANEX.Core.Services;
using DORSANEX.Core.TaskSchedule;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Microsoft.OpenApi.Models;
using Newtonsoft.Json;
using Serilog;
using Lanlafen.DORSANEX.Core.Startup;
using Lanlafen.DORSANEX.LicenseManagement;
using Lanlafen.DORSANEX.Swagger;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;

namespace DORSANEX.Audit.Startup
{
    public static class WebApplicationBuilderExtensions

    {
        private static void AddOptions(this WebApplicationBuilder builder)
        {
            // Binds from the root configuration with BindNonPublicProperties, which is needed
            // because DatabaseConnection has a private setter.
            builder.Services
                .Configure<UserActionsLogOptions>(
                    builder.Configuration,
                    x => x.BindNonPublicProperties = true);

            builder.Services.Configure<ReprocessOptions>(builder.Configuration.GetSection("Reprocess"));
            // Exposes the bound value and then its DatabaseConnection as singletons, so
            // BuildDomainConfiguration can resolve DatabaseConnectionOptions directly.
            builder.Services
                .AddSingleton(x => x.GetRequiredService<IOptions<UserActionsLogOptions>>().Value);

            builder.Services
                .AddSingleton(x => x.GetRequiredService<UserActionsLogOptions>().DatabaseConnection);

            // IOptionsMonitor caches option instances through IOptionsMonitorCache, so this
            // replaces how the QueuesOptions read by RabbitMQListener are cached.
            builder.Services.AddSingleton<IOptionsMonitorCache<QueuesOptions>, CustomOptionsCache<QueuesOptions>>();
        }

        private static DomainConfiguration BuildDomainConfiguration(IServiceProvider provider)
        {
            DatabaseConnectionOptions databaseConnectionOptions = provider.GetRequiredService<DatabaseConnectionOptions>();
            // A connection string takes precedence. For example, an empty ConnectionString with a
            // set ConnectionUrl uses the URL constructor, and a non-empty one uses Provider with
            // the string.
            DomainConfiguration domainConfiguration = string.IsNullOrEmpty(databaseConnectionOptions.ConnectionString)
                ? new DomainConfiguration(databaseConnectionOptions.ConnectionUrl)
                : new DomainConfiguration(databaseConnectionOptions.Provider, databaseConnectionOptions.ConnectionString);

            domainConfiguration.UpgradeMode = DomainUpgradeMode.Perform;
            domainConfiguration.Sessions.Add(new SessionConfiguration("System") { DefaultCommandTimeout = 60 * 1000 });
            // Persistent types come from the assembly holding UserAction and from the one holding
            // ClearSetting, so both sets of types share one domain.
            domainConfiguration.Types.Register(typeof(UserAction).Assembly);
            domainConfiguration.Types.Register(typeof(DORSANEX.Core.Cleaning.ClearSetting).Assembly);
            return domainConfiguration;
        }

        public static WebApplicationBuilder SetupBuilder(this WebApplicationBuilder builder, string[] args)
        {
            // Configure binds when options are first resolved, so the configuration sources added
            // further down are still seen.
            builder.AddOptions();

            // The "api" root route accepts anonymous, authenticated and inner calls, and
            // QueuesOptions are exposed through the infrastructure.
            builder.Services.AddDorsanexMicroserviceInfrastructure(x => x
                    .WithGuid(Constants.Guid)
                    .WithName("Audit")
                    .WithRootRoutes(new HttpRouteDescriptor("api",
                        MicroserviceHttpMethod.AllowAnonymous | MicroserviceHttpMethod.AllowAuthenticated |
                        MicroserviceHttpMethod.AllowInner))
                    .WithExposedOptions<QueuesOptions>()
                , mvcOptions =>
                {
                    mvcOptions.AddNewtonsoftJson(options =>
                    {
                        options.SerializerSettings.Converters.Add(new DORSANEX.Core.Grid.GridRequestJsonConverter());
                        options.SerializerSettings.Converters.Add(new DateTimeOffsetJsonConverter());
                        options.SerializerSettings.TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Full;
                        // With TypeNameHandling.None, no type names are written or read. Dates are
                        // converted to local time, and reference loops are skipped instead of
                        // raising an error.
                        options.SerializerSettings.TypeNameHandling = TypeNameHandling.None;
                        options.SerializerSettings.DateTimeZoneHandling = DateTimeZoneHandling.Local;
                        options.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
                    });
                })
                .WithDorsanexAuthorization(x => x
                    .WithDataObjectGatewaySecurityTokenProvider()
                    .WithPermissionsContainer(typeof(Permissions)))
                .WithDorsanexEvents();

            builder.Services.AddDorsanexDataObjects(BuildDomainConfiguration)
                .WithDataObjectsOptionsStorage<QueuesOptions>();

            builder.Services.AddAuditDomain();
            // The listener resolves the scoped save services registered below through
            // IInScopeExecutor.
            builder.Services.AddHostedService<RabbitMQListener>();

            builder.Services.AddDorsanexSwagger(new OpenApiInfo
            {
                Title = "Audit",
                Version = typeof(Program).Assembly.GetName().Version?.ToString(),
            });

            builder.Services.AddSingleton<SecurityLogWriter>();
            builder.Services.AddSingleton<UserActionLogWriter>();
            builder.Services.AddSingleton<UserSessionLogWriter>();
            builder.Services.AddScoped<ISaveService<UserActionModel>, UserActionService>();
            builder.Services.AddScoped<ISaveService<SecurityAuditActionModel>, SecurityAuditService>();
            builder.Services.AddScoped<ISaveService<UserSessionRecordModel>, UserSessionRecordService>();
            // Registering UserSessionRecordService under two interfaces creates two separate
            // instances within one scope, one per interface.
            builder.Services.AddScoped<IEntityService<UserSessionRecordModel>, UserSessionRecordService>();
            // This thread-safe variant is the one RabbitMQListener uses for session messages.
            builder.Services.AddScoped<IThreadSafeSaveService<UserSessionRecordModel>, ThreadSafeUserSessionService>();
            builder.Services.AddDorsanexLocalization();
            builder.Services.AddSingleton(typeof(ILocalizationService<>), typeof(CoreLocalizer<>));

            // The license counts as enabled only when Audit.Enabled equals "True" by exact,
            // case-sensitive comparison, so "true" disables it.
            builder.Services.AddLicense("Audit", license => license.Audit.Enabled == "True");
            builder.Services.AddNswag();

            // Has no effect unless the process runs as a Windows service.
            builder.Host.UseWindowsService();

            builder.AddSerilog(Constants.FullServiceName, "DorsanexAudit");
            var serviceFolderProvider = new DefaultServiceFolderProvider(Constants.FullServiceName);
            builder.Services.AddServiceFolderProvider(serviceFolderProvider);

            // Later sources override earlier ones, so command-line arguments beat environment
            // variables, which beat the persisted appsettings in the service folder.
            builder.Configuration
                .AddPersistedAppSettingsJson(serviceFolderProvider.Folder)
                .AddEnvironmentVariables()
                .AddCommandLine(args);

            builder.Services.AddCleaning<AuditCleaner>(false);
            // ClearTask is scheduled once a day at 04:00.
            builder.Services.AddTaskScheduler()
                .AddDailyTask<ClearTask>(new TimeOnly(4, 0));

            return builder;
        }
    }

    public static class WebApplicationExtensions
    {
        public static void SetupApplication(this WebApplication app)
        {
            // Middleware runs in registration order, so authorization sits between Swagger and the
            // microservice infrastructure.
            app.UseDorsanexMiddleware();
            app.UseDorsanexSwagger("Audit");
            app.UseDorsanexAuthorization();
            app.UseDorsanexMicroserviceInfrastructure();
        }
    }
}
