/*
 * Entry point: builds the web host through the shared setup extensions, runs it until shutdown and
 * logs start and stop.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Prometheus;
using Serilog;
using Serilog.Events;
using Serilog.Formatting.Compact;
using Lanlafen.DORSANEX.Core.Startup;
using Lanlafen.DORSANEX.FormulaEvaluations;
using Lanlafen.DORSANEX.Contracts;
using Microsoft.Extensions.Configuration;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Web
{
  public class Program
  {
    private static string GetProduct()
    {
      return "DORSANEX";
    }

    public static async Task Main(string[] args)
    {
      // Makes code-page encodings available to Encoding.GetEncoding; .NET Core otherwise offers
      // only its built-in set.
      Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
      Metrics.ConfigureMeterAdapter(options => {
        // Instruments from the "Npgsql" meter are left out of the Prometheus metrics.
        options.InstrumentFilterPredicate = instrument => instrument.Meter.Name != "Npgsql";
      });

      var builder = WebApplication.CreateBuilder(args);
      builder.AddServiceDefaults();
      builder.SetupBuilder(args);

      var app = builder.Build();

      app.MapDefaultEndpoints();

      await app.SetupApplicationAsync();
      var logger = app.Services.GetRequiredService<ILogger<Program>>();
      logger.LogInformation("Starting {Product} Host {Version} {Environment}", GetProduct(),
                            app.Services.GetRequiredService<IApplicationVersionProvider>().GetVersion(),
                            app.Environment.EnvironmentName);
      // Run blocks until the host shuts down, so the stop message and the Serilog flush happen
      // only after that.
      app.Run();
      logger.LogInformation("DORSANEX Host stopped");
      Log.CloseAndFlush();
    }
  }
}
