/*
 * Builds the KPI microservice's web host in two steps: the constructor registers all services and
 * options on the given WebApplicationBuilder, and BuildApplication builds the app and sets up its
 * request pipeline. Registration covers the microservice infrastructure, authorization, events,
 * logging, data objects on a database domain built from MicroserviceOptions, bound option
 * sections, hosted workers, MediatR handlers, and the API and report clients. The API clients use
 * a named "DorsanexApi" HttpClient that carries a gateway token header, and they get the host
 * address through an accessor that looks it up only when invoked.
 */
using System;
using System.IO;
using System.Net.Http;

using DORSANEX.Core.Configuration;
using DORSANEX.Core.DO;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Microservice.Descriptors;
using DORSANEX.Core.Microservice.Http;
using DORSANEX.Core.Microservice.Logging;
using DORSANEX.Core.Microservice.MicroserviceOptions;
using DORSANEX.Core.Microservice.Options;
using DORSANEX.Core.Microservice.Startup;
using DORSANEX.Core.OperationContext;
using DORSANEX.Kpi.EventHandlers;
using DORSANEX.Kpi.Mappers;
using DORSANEX.Kpi.Options;
using DORSANEX.Kpi.Properties;
using DORSANEX.Kpi.Reports;
using DORSANEX.Kpi.Runtime;
using DORSANEX.Kpi.Services;
using DORSANEX.Kpi.Entities.Services;
using DORSANEX.Kpi.Entities;
using DORSANEX.Core;

using JetBrains.Annotations;

using MediatR;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.FeatureManagement;
using Microsoft.OpenApi.Models;

using Lanlafen.DORSANEX.Core.Startup;
using Lanlafen.DORSANEX.LicenseManagement;
using Lanlafen.DORSANEX.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;

using IMvcBuilder = Microsoft.Extensions.DependencyInjection.IMvcBuilder;
using IGatewaySecurityTokenProvider = DORSANEX.Core.Gateway.IGatewaySecurityTokenProvider;
using DORSANEX.Kpi.InfluxStorage;

namespace DORSANEX.Kpi
{
	public class Startup
	{
		/// <summary>
		/// Set once by the constructor; ConfigureServices and ConfigureOptions add to its Services
		/// and Configuration before BuildApplication builds it.
		/// </summary>
		private readonly WebApplicationBuilder builder;
		/// <summary>
		/// Passed as a delegate to AddDorsanexDataObjects; reads the database provider and
		/// connection string from MicroserviceOptions.
		/// </summary>
		private static DomainConfiguration BuildDomainConfiguration(IServiceProvider provider)
		{
			var options = provider.GetService<IOptions<MicroserviceOptions>>();
			var dbOptions = options.Value.DatabaseConnection;

			var config = new DomainConfiguration(dbOptions.Provider, dbOptions.ConnectionString);
            // A null or empty UpgradeMode falls back to Perform; any other text must exactly match
            // a DomainUpgradeMode name, since Enum.Parse here is case-sensitive and throws
            // ArgumentException otherwise.
            config.UpgradeMode = string.IsNullOrEmpty(dbOptions.UpgradeMode) ?  DomainUpgradeMode.Perform : (DomainUpgradeMode)Enum.Parse(typeof(DomainUpgradeMode), dbOptions.UpgradeMode);
			// Registers every type in the assembly that holds Entities.Configuration, so all KPI
			// entities in that assembly become part of the domain.
			config.Types.Register(typeof(DORSANEX.Kpi.Entities.Configuration).Assembly);
			return config;
		}

		private void ConfigureServices()
		{
			var services = builder.Services;

			services.AddDorsanexMicroserviceInfrastructure(
					x => x
					.WithGuid(Constants.ModuleGuid)
					.WithName(Constants.ModuleName)
					.WithRootRoutes(
						new HttpRouteDescriptor(Constants.ui, MicroserviceHttpMethod.Get),
						new HttpRouteDescriptor("api", MicroserviceHttpMethod.Get)),
					mvcBuilder => { mvcBuilder.AddNewtonsoftJson(); })
				.WithDorsanexAuthorization(
					x => x
						.WithDataObjectGatewaySecurityTokenProvider()
						.WithPermissionsContainer(typeof(Permissions)))
				.WithDorsanexEvents();

			services.AddScoped<ConfigurationsService>();
			// The folder is needed right away by Serilog and the persisted settings file, and the
			// same instance is registered so other services share that folder.
			var folderProvider = new DefaultServiceFolderProvider("DORSANEX " + Constants.ModuleName);
			builder.AddSerilog(folderProvider.Folder, "DorsanexKpi");
			services.AddServiceFolderProvider(folderProvider);
			builder.Configuration.AddPersistedAppSettingsJson(folderProvider.Folder);

			services.AddDorsanexDataObjects(BuildDomainConfiguration);

			services.AddKpiDomain();

			services.AddFeatureManagement();
			RegisterServices(services);
			AddTuples(services);
			AddStartables(services);

			services.AddDorsanexSwagger(new OpenApiInfo { Title = Constants.ModuleName, Version = typeof(Program).Assembly.GetName().Version.ToString() });
			
			services.AddMvc(options =>
			{
				// UseMvc in Configure requires endpoint routing to be off; with it on, UseMvc
				// throws at startup.
				options.EnableEndpointRouting = false;
			});
			ConfigureOptions();

			builder.Services.AddLocalization(x => x.ResourcesPath = "Localization");
			builder.Services.AddSingleton(typeof(ILocalizationService<>), typeof(CoreLocalizer<>));
			// The license predicate compares against the exact string "True", so a value such as
			// "true" does not enable the module.
			services.AddLicense(Constants.ModuleName, x => x.KPI.Enabled == "True");
			services.AddNswag();
		}
		private void ConfigureOptions()
		{
			builder.ConfigureBaseOptions();

			var configuration = builder.Configuration;
			var services = builder.Services;

			services.Configure<DataobjectsStorageOptions>(configuration.GetSection("DataobjectsStorageOptions"));
			services.Configure<StorageWorkerOptions>(configuration.GetSection("StorageWorkerOptions"));
			services.Configure<DorsanexApiOptions>(configuration.GetSection("DorsanexApiOptions"));
			services.Configure<ReportOptions>(configuration.GetSection("ReportOptions"));
		}

		private void Configure(IApplicationBuilder app, IHostEnvironment env)
		{
			if (env.IsDevelopment())
			{
				app.UseDeveloperExceptionPage();
			}

			// The DORSANEX middleware runs before Swagger, authorization and MVC; authorization must
			// come before UseMvc so controllers see the authenticated caller.
			app.UseDorsanexMiddleware();
			app.UseDorsanexSwagger(Constants.ModuleName);

			app.UseDorsanexAuthorization();
			app.UseMvc();

			app.UseDorsanexMicroserviceInfrastructure();

			// Static UI files are served under /ui only when wwwroot/dist exists under the content
			// root; directory browsing is allowed only in Development.
			var buildFolder = Path.Combine(env.ContentRootPath, "wwwroot/dist");
			if (Directory.Exists(buildFolder))
			{
				app.UseFileServer(new FileServerOptions
				{
					EnableDefaultFiles = true,
					EnableDirectoryBrowsing = env.IsDevelopment(),
					FileProvider = new Microsoft.Extensions.FileProviders.PhysicalFileProvider(buildFolder),
					RequestPath = new PathString("/ui"),
				});
			}
		}

		private static void AddTuples(IServiceCollection services)
		{
			// Open generic registrations let the container build, for example, Tuple<A,B> from
			// registered A and B, creating a new tuple on every resolution.
			services.AddTransient(typeof(Tuple<,>));
			services.AddTransient(typeof(Tuple<,,>));
			services.AddTransient(typeof(Tuple<,,,>));
		}

		private static void AddStartables(IServiceCollection services)
		{
			// The host starts hosted services in registration order: KpiWorker, then
			// StorageWorker, then ReportsNotificationWorker.
			services.AddHostedService<KpiWorker>();
			services.AddHostedService<StorageWorker>();
			services.AddHostedService<ReportsNotificationWorker>();
		}

		public virtual void RegisterServices(IServiceCollection services)
		{
			// Three IStorageType singletons share one interface: IEnumerable<IStorageType> yields
			// all three in this order, while resolving a single IStorageType returns the last,
			// InfluxStorageType.
			services
				.AddTransient<DataObjectsValueIntervalService>()
				.AddSingleton<IStorageType, DataObjectsStorageType>()
				.AddSingleton<IStorageType, MemoryStorageType>()
				.AddSingleton<IStorageType, InfluxStorageType>()

				.AddTransient<StorageTypeResolver>()
				.AddTransient<IValuesServiceResolver, ValuesServiceResolver>()
				.AddTransient<ITotalValuesService, TotalValuesService>()

				.AddSingleton<IStorageSyncService, StorageSyncService>()
				.AddSingleton<IReportsRepository, ReportsRepository>()
				.AddSingleton<IBasicValuesApi>(serviceProvider =>
				{
					// CurrentValue is read once, when this singleton is built, so the
					// NormalizeInvalidResponses lambda sees that captured snapshot; with no
					// options it yields true.
					var apiOptions = serviceProvider.GetService<IOptionsMonitor<DorsanexApiOptions>>()?.CurrentValue;
					var httpFactory = serviceProvider.GetService<IHttpClientFactory>();
					var api = new DorsanexApi(CreateDorsanexAddressAccessor(serviceProvider), httpFactory);
					return new ValidatingApi(api, serviceProvider.GetService<ILogger<ValidatingApi>>())
					{
						NormalizeInvalidResponses = () => apiOptions?.NormalizeInvalidResponses ?? true
					};
				})
				.AddSingleton(serviceProvider =>
				{
					// This second, unwrapped DorsanexApi is resolved by its concrete type; callers of
					// IBasicValuesApi get the validating wrapper instead.
					return new DorsanexApi(CreateDorsanexAddressAccessor(serviceProvider), serviceProvider.GetService<IHttpClientFactory>());
				})
				.AddSingleton<PdfReportBuilder>()
				.AddSingleton<ApplicationFolders>()
				.AddSingleton(serviceProvider =>
				{
					var httpFactory = serviceProvider.GetService<IHttpClientFactory>();
					// LocalReportBuilder below gets this same singleton client through
					// GetRequiredService.
					return new DorsanexReportsClient(serviceProvider.GetService<IReportsRepository>(), CreateDorsanexAddressAccessor(serviceProvider), httpFactory);
				})
				.AddSingleton(serviceProvider => 
					new LocalReportBuilder(serviceProvider.GetRequiredService<DorsanexReportsClient>(), serviceProvider.GetRequiredService<IOptionsMonitor<ReportOptions>>(), Constants.ModuleGuid))
				.AddSingleton<StorageOperationService>()
				.AddSingleton<KpiConfigurationBuilder>()
				.AddSingleton<ConfigurationExecutionService>();

			// Picks up every MediatR handler in the assembly that contains
			// ConfigurationRequestsHandler.
			services.AddMediatR(config =>
			{
				config.RegisterServicesFromAssemblyContaining<ConfigurationRequestsHandler>();
			});

			services.AddHttpClient("DorsanexApi", (serviceProvider, client) =>
				{
					var provider = serviceProvider.GetService<IGatewaySecurityTokenProvider>();
					// The token is read whenever a "DorsanexApi" client is created, not per request, so
					// a token change applies only to clients created afterwards.
					var token = provider.GetSecurityToken().ToString();

					// Each request on this client fails after 20 seconds; the apiToken header is
					// added to every request it sends.
					client.Timeout = TimeSpan.FromSeconds(20);
					client.DefaultRequestHeaders.Add("apiToken", token);
				})
				.SetHandlerLifetime(TimeSpan.FromMinutes(2))
				.ConfigurePrimaryHttpMessageHandler(serviceProvider =>
				{
					var apiOptions = serviceProvider.GetService<IOptionsMonitor<DorsanexApiOptions>>()?.CurrentValue;
					// Read whenever a primary handler is built; with the two-minute handler
					// lifetime, a changed IgnoreCertificate reaches new handlers after rotation.
					// Missing options mean certificates are checked.
					return new IgnoreInvalidCertificateHttpClientHandler(apiOptions?.IgnoreCertificate ?? false);
				});

			// Registered as singletons so one instance of each handler serves the whole process.
			services.AddSingleton<ConfigurationEventsHandler>();
			services.AddSingleton<StorageOperationEventsHandler>();
		}

		/// <summary>
		/// The resolver is looked up on every call of the returned function, not when it is
		/// created; GetRequiredService throws if IHostApiUrlResolver is not registered.
		/// </summary>
		private static Func<string> CreateDorsanexAddressAccessor(IServiceProvider serviceProvider)
		{
			return () =>
			{
				var addressProvider = serviceProvider.GetRequiredService<IHostApiUrlResolver>();
				return addressProvider.Resolve();
			};
		}

		/// <summary>
		/// All services are registered here, so a Startup must be created before BuildApplication,
		/// and the builder must not be built elsewhere first.
		/// </summary>
		public Startup(WebApplicationBuilder builder)
		{
			this.builder = builder;
			this.ConfigureServices();
		}

		public WebApplication BuildApplication()
		{
			// After Build the service collection can no longer change; Configure then adds
			// middleware in the order it lists.
			var app = builder.Build();
			Configure(app, app.Environment);
			return app;
		}
	}
}
