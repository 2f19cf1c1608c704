/*
 * Assembles the host's configuration and services. SetupBuilder layers the configuration sources
 * and binds options, then reads the listen address and system locale directly, so those two values
 * are fixed at startup. It then sets up Windows service hosting, Serilog, formula enums,
 * application services, DI validation, a CORS policy, tracing and NSwag, and returns the builder
 * for chaining.
 */
using System.IO;
using System.Linq;
using DORSANEX.Core.Configuration;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Microservice.Logging;
using DORSANEX.Core.Microservice.Startup;
using DORSANEX.Core.Tracing;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using NSwag.Generation;
using Lanlafen.DORSANEX.Common.PerformanceCounters;
using Lanlafen.DORSANEX.Core.Startup;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.FormulaEvaluations;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.DORSANEX.Grpc.Client;
using Lanlafen.DORSANEX.Web.Ocelot;
using Lanlafen.DORSANEX.Common;

namespace Lanlafen.DORSANEX.Web
{
  public static class WebApplicationBuilderExtensions
  {
    private static WebApplicationBuilder ConfigureOptions(this WebApplicationBuilder builder)
    {
      // The host options bind to the whole configuration; the others bind to their named sections.
      builder.Services.Configure<DorsanexHostOptions>(builder.Configuration);
      builder.Services.Configure<DatabaseConnectionOptions>(builder.Configuration.GetSection("DatabaseConnection"));
      builder.Services.Configure<Signals2Options>(builder.Configuration.GetSection("Signals2"));
      builder.Services.Configure<MetricsOptions>(builder.Configuration.GetSection("Metrics"));
      builder.Services.Configure<ReverseProxyOptions>(builder.Configuration.GetSection("ReverseProxy"));
      builder.Services.Configure<GrpcEventServiceOptions>(builder.Configuration.GetSection("GrpcOptions"));
      // PostConfigure runs after every Configure call for ReportRetentionOptions, when the options
      // are first built.
      builder.Services
        .Configure<ReportRetentionOptions>(builder.Configuration.GetSection("ReportRetention"))
        .PostConfigure<ReportRetentionOptions>(ReportRetentionOptions.PostConfigure);
      builder.AddGrpcClientOptions();
      return builder;
    }

    public static WebApplicationBuilder SetupBuilder(this WebApplicationBuilder builder, string[] args)
    {
      var serviceFolderProvider = new DefaultServiceFolderProvider("DORSANEX Host");
      // Optional: a missing XML file is skipped without error.
      builder.Configuration
             .AddXmlFile(Path.Combine(serviceFolderProvider.Folder, "Config", "DorsanexHost.config"), true);
      builder.Services.AddServiceFolderProvider(serviceFolderProvider);
      // For the same key, a source added later wins: command line over environment variables, over
      // persisted settings, over the XML file.
      builder.Configuration.AddPersistedAppSettingsJson(serviceFolderProvider.Folder);
      builder.Configuration.AddEnvironmentVariables();
      builder.Configuration.AddCommandLine(args);

      builder.ConfigureOptions();

      var address = builder.Configuration
        .GetSection("HostWebAddresses")
        .Get<string>();

      builder.WebHost.UseUrls(address);
      var kestrelSection = builder.Configuration.GetSection("Kestrel");
      builder.Services.Configure<KestrelServerOptions>(kestrelSection);
      var systemLocale = builder.Configuration.GetSection("SystemLocale").Get<string>();
      // A static value read once here, so later changes to SystemLocale do not reach it.
      LocalizationManager.SystemLocaleLanguageTag = systemLocale;
      // Takes effect only when the process runs as a Windows service; otherwise it does nothing.
      builder.Host.UseWindowsService();
      builder.AddSerilog(serviceFolderProvider.Folder, "DorsanexHost");
      FormulaEvaluationUtility.RegisterEnum<MachineStateType>();
      FormulaEvaluationUtility.RegisterEnum<MachineMode>();

      builder.AddServices();
      builder.Host.UseDefaultServiceProvider(options => {
        // ValidateOnBuild makes builder.Build fail if any registration cannot be constructed. With
        // ValidateScopes off, scoped services can be resolved from the root provider without
        // error.
        options.ValidateOnBuild = true;
        options.ValidateScopes = false;
      });

      // AsEnumerable yields the section and its children, and entries without a value are dropped.
      // Children "a" and "" give the origin list ["a"].
      var corsurls = builder.Configuration
        .GetSection("AllowCorsUrls")
        .AsEnumerable()
        .Where(x => x.Value!=null && !string.IsNullOrEmpty(x.Value))
        .Select(x => x.Value).ToArray();

      builder.Services
        .AddCors(options => {
          // The policy sets origins only, with no methods or headers, and applies wherever it is
          // referenced by name.
          options.AddPolicy(name: "DorsanexAllowSpecificOrigins",
                            policyBuilder => {
                              policyBuilder.WithOrigins(corsurls);
                            });
        });
      builder.AddTracing();
      builder.Services.AddNswag(config => {
        var settings = config;
        // Add the new type processor to the settings
        settings.DocumentProcessors.Add(new AdditionalTypesDocumentProcessor());
      });
      return builder;
    }
  }
}
