/*
 * Registers the messenger's configuration and services on the web application builder before Build
 * is called. Configuration is layered in order: the persisted settings file from the service
 * folder, then environment variables, then command-line arguments. The same five options types are
 * exposed through the microservice infrastructure and also given data-object storage. The
 * data-object layer reads its database settings through BuildDomainConfiguration, which takes them
 * from the service provider rather than reading them here.
 */
using DORSANEX.Core.Configuration;
using DORSANEX.Core.DO;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Microservice.Descriptors;
using DORSANEX.Core.Microservice.Logging;
using DORSANEX.Core.Microservice.MicroserviceOptions;
using DORSANEX.Core.Microservice.Options;
using DORSANEX.Core.Microservice.Startup;
using DORSANEX.Messenger.Api;
using DORSANEX.Messenger.Common.Options;
using DORSANEX.Messenger.Core.Options;
using DORSANEX.Messenger.Domain;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Microsoft.OpenApi.Models;
using NSwag.Generation.AspNetCore;
using Lanlafen.DORSANEX.Core.Startup;
using Lanlafen.DORSANEX.LicenseManagement;
using Lanlafen.DORSANEX.Swagger;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;

namespace DORSANEX.Messenger.Startup;

public static class WebApplicationBuilderExtensions
{
	public static void SetupBuilder(this WebApplicationBuilder builder, string[] args)
	{
		_ = builder.Host.UseWindowsService();

		_ = builder.AddSerilog(Constants.FullServiceName, "DorsanexMessenger");

		// Created directly rather than resolved, because its Folder is needed to add the persisted
		// settings file before any container exists; the same instance is then passed to the
		// service collection.
		var folderProvider = new DefaultServiceFolderProvider(Constants.FullServiceName);
		_ = builder.Services.AddServiceFolderProvider(folderProvider);

		builder.Configuration.AddPersistedAppSettingsJson(folderProvider.Folder);
		// Sources added later override earlier ones for the same key, so environment variables win
		// over the persisted file, and command-line arguments win over both.
		_ = builder.Configuration.AddEnvironmentVariables();
		_ = builder.Configuration.AddCommandLine(args);
		_ = builder.Services.AddDorsanexMicroserviceInfrastructure(x =>
		{
			// The root route accepts GET, POST, PUT, DELETE and PATCH, combined as flags into one
			// value.
			return x.WithGuid(Constants.Guid)
				.WithName("Messenger")
				.WithRootRoutes(new HttpRouteDescriptor(Constants.ApiRootRoute,
						MicroserviceHttpMethod.Get | MicroserviceHttpMethod.Post | MicroserviceHttpMethod.Put |
						MicroserviceHttpMethod.Delete | MicroserviceHttpMethod.Patch))
				.WithExposedOptions<SmsOptions>()
				.WithExposedOptions<EmailerOptions>()
				.WithExposedOptions<RunDORSANEXMessengerOptions>()
				.WithExposedOptions<TelegramBotOptions>()
				.WithExposedOptions<YandexBotOptions>();
		}, mvcBuilder =>
		{
			_ = mvcBuilder.AddNewtonsoftJson();
		}).WithDorsanexAuthorization(x =>
		{
			return x.WithDataObjectGatewaySecurityTokenProvider()
				.WithPermissionsContainer(typeof(MessengerPermissions));
		}).WithDorsanexEvents();

		// The options types given storage here are the same five exposed above, so the two lists
		// are kept alike.
		_ = builder.Services.AddDorsanexDataObjects(BuildDomainConfiguration)
			.WithDataObjectsOptionsStorage<SmsOptions>()
			.WithDataObjectsOptionsStorage<EmailerOptions>()
			.WithDataObjectsOptionsStorage<RunDORSANEXMessengerOptions>()
			.WithDataObjectsOptionsStorage<TelegramBotOptions>()
			.WithDataObjectsOptionsStorage<YandexBotOptions>();

		builder.ConfigureBaseOptions();

		_ = builder.Services.AddMessenger();

		_ = builder.Services.AddMvcCore();

		// The Swagger document version is the assembly version of the API project; the ! assumes
		// the assembly carries one.
		_ = builder.Services.AddDorsanexSwagger(new OpenApiInfo
		{
			Title = "Messenger",
			Version = typeof(Program).Assembly.GetName().Version!.ToString(),
		});

		_ = builder.Services.AddDorsanexLocalization();
		_ = builder.Services.AddSingleton(typeof(ILocalizationService<>), typeof(CoreLocalizer<>));

		// The license passes only when Messenger.Enabled equals the exact string "True"; because
		// == is ordinal, "true" fails.
		_ = builder.Services.AddLicense("Messenger", x => x.Messenger.Enabled == "True");

		_ = builder.Services.AddNswag();
	}

	private static DomainConfiguration BuildDomainConfiguration(IServiceProvider provider)
	{
		// The ! assumes the microservice options are registered; if they are not, reading .Value
		// throws NullReferenceException.
		IOptions<MicroserviceOptions> microserviceOptions = provider.GetService<IOptions<MicroserviceOptions>>()!;
		DatabaseConnectionOptions databaseConnectionOptions = microserviceOptions.Value.DatabaseConnection;

		// An empty or null UpgradeMode falls back to Validate; any other text must name a
		// DomainUpgradeMode member with matching case, or Enum.Parse throws ArgumentException.
		var domainConfiguration = new DomainConfiguration(databaseConnectionOptions.Provider,
			databaseConnectionOptions.ConnectionString)
		{
			UpgradeMode = string.IsNullOrEmpty(databaseConnectionOptions.UpgradeMode)
				? DomainUpgradeMode.Validate
				: Enum.Parse<DomainUpgradeMode>(databaseConnectionOptions.UpgradeMode)
		};

		// Registers the assembly that holds Message as a whole, so its types need not be listed
		// one by one.
		domainConfiguration.Types.Register(typeof(Message).Assembly);
		return domainConfiguration;
	}
}
