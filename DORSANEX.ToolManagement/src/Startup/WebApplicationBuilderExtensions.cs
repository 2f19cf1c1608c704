/*
 * Sets up the tool management service before the host is built. It covers Windows service hosting,
 * Serilog logging and configuration sources, then microservice infrastructure with MVC JSON
 * settings, authorization and events. It also registers the ORM data layer, Swagger, form upload
 * limits, application services, localization and a license check. BuildDomainConfiguration is
 * passed to AddDorsanexDataObjects as a factory and reads DataObjectsDomainOptions, which is
 * resolved from the bound MicroserviceOptions.
 */
using System.Transactions;
using DORSANEX.Core.Configuration;
using DORSANEX.Core.DO;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Microservice.Descriptors;
using DORSANEX.Core.Microservice.Logging;
using DORSANEX.Core.Microservice.Startup;
using DORSANEX.ToolManagement.Api;
using DORSANEX.ToolManagement.Api.Options;
using DORSANEX.ToolManagement.Common;
using DORSANEX.ToolManagement.Core;
using DORSANEX.ToolManagement.Core.Interfaces;
using DORSANEX.ToolManagement.Core.Services;
using DORSANEX.ToolManagement.Domain;
using NSwag.Generation.AspNetCore;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Configuration.CommandLine;
using Microsoft.Extensions.Configuration.EnvironmentVariables;
using Microsoft.Extensions.Options;
using Microsoft.OpenApi.Models;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Core.Startup;
using Lanlafen.DORSANEX.LicenseManagement;
using Lanlafen.DORSANEX.Swagger;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using SessionOptions = Lanlafen.Orm.Configuration.SessionOptions;

namespace DORSANEX.ToolManagement.Startup;

public static class WebApplicationBuilderExtensions
{
	public static void SetupBuilder(this WebApplicationBuilder builder, string[] args)
	{
		builder.Host.UseWindowsService();

		builder.AddSerilog(Api.Constants.FullServiceName, "DorsanexToolManagement");

		var folderProvider = new DefaultServiceFolderProvider(DORSANEX.ToolManagement.Api.Constants.FullServiceName);
		builder.Services.AddServiceFolderProvider(folderProvider);

		builder.Configuration.AddPersistedAppSettingsJson(folderProvider.Folder);

		// Later configuration sources override earlier ones for the same key, so command-line
		// values beat environment variables, which beat the persisted settings file.
		builder.Configuration.AddEnvironmentVariables();
		builder.Configuration.AddCommandLine(args);

		builder.Services.AddDorsanexMicroserviceInfrastructure(
			x => x
				.WithGuid(Api.Constants.Guid)
				.WithName("ToolManagement")
				.WithRootRoutes(
					new HttpRouteDescriptor(DORSANEX.ToolManagement.Api.Constants.ApiRootRoute,
						MicroserviceHttpMethod.Get | MicroserviceHttpMethod.Post |
						MicroserviceHttpMethod.Put | MicroserviceHttpMethod.Delete))
				.WithExposedOptions<ExampleOptions>()
		).WithMvcOptions(
			mvcOptions =>
			{
				mvcOptions.AddNewtonsoftJson(options =>
				{
					options.SerializerSettings.Converters.Add(new GridRequestJsonConverter());
					options.SerializerSettings.TypeNameAssemblyFormatHandling =
						TypeNameAssemblyFormatHandling.Full;
					// Objects carry their type name in JSON, and the binder set next maps those
					// names to types when reading.
					options.SerializerSettings.TypeNameHandling = TypeNameHandling.Objects;
					options.SerializerSettings.SerializationBinder = new ProgramTypesSerializationBinder();
					// Deserialized date values are converted to the server's local time.
					options.SerializerSettings.DateTimeZoneHandling = DateTimeZoneHandling.Local;
					options.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
				});
			}).WithDorsanexAuthorization(x =>
			x.WithDataObjectGatewaySecurityTokenProvider()
				.WithPermissionsContainer(typeof(Api.Permissions))
		).WithDorsanexEvents();

		builder.Services.AddDorsanexDataObjects(BuildDomainConfiguration)
			.WithDataObjectsOptionsStorage<ExampleOptions>();

		builder.Services.AddToolManagementDomain().AddMemoryCache();
		// The whole configuration root is bound to MicroserviceOptions, including properties with
		// non-public setters.
		builder.Services.Configure<MicroserviceOptions>(builder.Configuration, x => x.BindNonPublicProperties = true);
		// DataObjectsDomainOptions is the DatabaseConnection part of MicroserviceOptions; the !
		// only silences the null warning.
		builder.Services.AddSingleton<DataObjectsDomainOptions>(x =>
			x.GetService<IOptions<MicroserviceOptions>>()!.Value.DatabaseConnection);
		builder.Services.AddDorsanexSwagger(
			new OpenApiInfo()
			{
				Title = "ToolManagement",
				Version = typeof(Messenger.Api.Program).Assembly.GetName().Version.ToString()
			}
		);

		builder.Services.Configure<FormOptions>(x =>
		{
			// The 10,000,000-byte limit applies to multipart bodies and single form values; form
			// data up to that size is buffered in memory before spilling to disk.
			x.MultipartBodyLengthLimit = 10000000;
			x.ValueLengthLimit = 10000000;
			x.MemoryBufferThreshold = 10000000;
		});

		builder.Services.AddMvcCore();
		
		
		builder.Services.AddTransient<LocaleProvider>();
		builder.Services.AddTransient<FnvHashCodeBuilder>();
		builder.Services.AddTransient<FileService>();
		builder.Services.AddTransient<ToolTypeFullService>();
		builder.Services.AddTransient<ToolTypeComponentService>();
		builder.Services.AddTransient<ToolMachineDataService>();
		// Binds the ToolMachineData key nested under the Cache section.
		builder.Services.Configure<ToolMachineDataSettings>(
			builder.Configuration.GetSection("Cache:ToolMachineData"));
		builder.Services.AddTransient<GtcPackageImporter>();
		// IsoProvider and GtcProvider live for the whole app, EditablePropertyService and
		// ToolEdgeCorrectorsService once per request scope, and the other services are created
		// anew on each resolution.
		builder.Services.AddSingleton<IsoProvider>();
		builder.Services.AddSingleton<GtcProvider>();
		builder.Services.AddScoped<EditablePropertyService>();
		builder.Services.AddTransient<ToolIdGeneratorFullService>();
		builder.Services.AddTransient<ToolService>();
		builder.Services.AddTransient<GeneratorService>();
		builder.Services.AddTransient<ToolActionService>();
		builder.Services.AddTransient<ToolLocationService>();
		builder.Services.AddTransient<UserIdHttpContextProvider>();
		builder.Services.AddTransient<IContentUrlResolver, EntityUrlResolver>();
		builder.Services.AddTransient<MeasuringPresetService>();
		builder.Services.AddTransient<ToolMeasureService>();
		builder.Services.AddScoped<ToolEdgeCorrectorsService>();


		builder.Services.AddDorsanexLocalization();
		// Open generic mapping: ILocalizationService<T> resolves to CoreLocalizer<T> for any T,
		// one singleton per closed type.
		builder.Services.AddSingleton(typeof(ILocalizationService<>), typeof(CoreLocalizer<>));

		// The license counts as enabled only when the value is exactly "True"; "true" does not
		// match.
		builder.Services.AddLicense("ToolManagement", license => license.ToolManagement.Enabled == "True");
        
		builder.Services.AddNswag();
	}

	private static DomainConfiguration BuildDomainConfiguration(IServiceProvider provider)
	{
		var databaseOptions = provider.GetService<DataObjectsDomainOptions>();
		// An unset or empty level falls back to ReadCommitted; otherwise Enum.Parse takes the
		// member name, such as "Serializable", case-sensitively and throws on an unknown name.
		var isolationLevel = string.IsNullOrEmpty(databaseOptions?.DefaultIsolationLevel)
			? IsolationLevel.ReadCommitted
			: (IsolationLevel)Enum.Parse(typeof(IsolationLevel), databaseOptions.DefaultIsolationLevel);

		// UpgradeMode follows the same rule, defaulting to Validate when unset.
		var dconfig = new DomainConfiguration(databaseOptions.Provider, databaseOptions.ConnectionString)
		{
			UpgradeMode = string.IsNullOrEmpty(databaseOptions.UpgradeMode)
				? DomainUpgradeMode.Validate
				: (DomainUpgradeMode)Enum.Parse(typeof(DomainUpgradeMode), databaseOptions.UpgradeMode)
		};
		// A single session named "Default" uses the server profile and the isolation level
		// computed above.
		dconfig.Sessions.Add(new SessionConfiguration("Default", SessionOptions.ServerProfile | SessionOptions.Default)
		{
			DefaultIsolationLevel = isolationLevel,
		});
		// Persistent types are found by scanning the assembly that contains Tool.
		dconfig.Types.Register(typeof(DORSANEX.ToolManagement.Domain.Tool).Assembly);

		return dconfig;
	}
}
