using System;
using System.IO;
using DORSANEX.Core.Configuration;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Microservice.Authorization;
using DORSANEX.Core.Microservice.Descriptors;
using DORSANEX.Core.Microservice.Logging;
using DORSANEX.Core.Microservice.MicroserviceOptions;
using DORSANEX.Core.Microservice.Startup;
using DORSANEX.Core.Options;
using DORSANEX.VNC.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.OpenApi.Models;
using Lanlafen.DORSANEX.Core.Startup;
using Lanlafen.DORSANEX.LicenseManagement;
using Lanlafen.DORSANEX.Swagger;

namespace DORSANEX.VNC.Startup;

public static class WebApplicationBuilderExtensions
{
  public static void SetupBuilder(this WebApplicationBuilder builder, string[] args)
  {
    builder.Host.UseWindowsService();
    builder.AddSerilog(Constants.FullServiceName, "DorsanexVnc");
    // The per-service config file is optional and reloads on change; sources added later override
    // its values.
    var configFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),"X-tensive", Constants.FullServiceName, "DorsanexVnc.config");
    builder.Configuration.AddJsonFile(configFilePath, true, true);

    var serviceFolderProvider = new DefaultServiceFolderProvider(Constants.FullServiceName);
    builder.Services.AddServiceFolderProvider(serviceFolderProvider);
    // Added after the config file, so persisted app settings win over it.
    builder.Configuration.AddPersistedAppSettingsJson(serviceFolderProvider.Folder);

    // Environment variables and then command-line arguments are added last, so they override every
    // file source.
    builder.Configuration.AddEnvironmentVariables();
    builder.Configuration.AddCommandLine(args);

    // Routes under "sock" are websocket endpoints and routes under "web" take the listed HTTP
    // verbs; both prefixes match the controller routes.
    builder.Services.AddDorsanexMicroserviceInfrastructure(
      x => x
        .WithGuid(Constants.Guid)
        .WithName("VNC")
        .WithRootRoutes(new SocketRouteDescriptor("sock"))
        .WithRootRoutes(new HttpRouteDescriptor("web", MicroserviceHttpMethod.Get | MicroserviceHttpMethod.Post | MicroserviceHttpMethod.Put | MicroserviceHttpMethod.Delete | MicroserviceHttpMethod.Patch))
    ).WithDorsanexAuthorization(x => x
      .WithGatewaySecurityTokenProvider<GatewaySecurityTokenProvider>()
      .WithPermissionsContainer(typeof(Permissions))
    );

    builder.Services.AddSingleton<IGatewayCookiesProvider, GatewayCookiesProvider>();

    builder.Services.AddSingleton<VncSettingsService>();
    // Transient registration still shares state because the provider only wraps the singleton
    // VncSettingsService.
    builder.Services.AddTransient<IOptionsProvider<DORSANEX.Core.Gateway.GatewayOptions>, GatewaySecurityTokenProvider>();
    builder.Services.AddSingleton<WebSocketService>();

    // The descriptor goes out with Newtonsoft.Json, as in the other services: the host reads the
    // derived route properties (IsSocket, HttpMethods) from it.
    builder.Services.AddMvc().AddNewtonsoftJson();
    builder.Services.AddDorsanexSwagger(new OpenApiInfo() { Title = "VNC", Version = typeof(Program).Assembly.GetName().Version.ToString() });

    builder.Services.AddDorsanexLocalization();
    builder.Services.AddSingleton(typeof(ILocalizationService<>), typeof(CoreLocalizer<>));

    // The license check compares the string form of the flag to "True" exactly, ordinally and
    // case-sensitively.
    builder.Services.AddLicense("VNC", license => string.Equals(license.VNC.Enabled, bool.TrueString));
  }
}
