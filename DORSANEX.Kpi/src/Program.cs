using DORSANEX.Core;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DORSANEX.Core.Services;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.OpenApi.Models;

using NSwag;
using NSwag.Generation.AspNetCore;
using NSwag.Generation.Processors.Security;

using System.Text;

namespace DORSANEX.Kpi;

/// <summary>
/// KPI collection service entry point
/// </summary>
public class Program
{
    /// <summary>
    /// Main entry point
    /// </summary>
    /// <param name="args">Application start params</param>
    public static void Main(string[] args)
    {
        // Register code page encodings
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        // Build the service
        var builder = WebApplication.CreateBuilder(args);
        // Service defaults are added before the custom setup, so SetupBuilder can build on what
        // they register.
        builder.AddServiceDefaults(true);

        // Services must all be registered before Build, after which the container is fixed.
        builder.SetupBuilder(args);
        var application = builder.Build();

        // Setup default endpoints
        application.MapDefaultEndpoints();

        // Runs after the default endpoints are mapped, so its middleware and routes follow them.
        application.SetupApplication();

        // Report launch information
        var logger = application.Services.GetRequiredService<ILogger<Program>>();

        // The version and environment are resolved only after Build, since they come from the
        // built container.
        logger.LogInformation("Starting DORSANEX KPI {Version} {Environment}",
            application.Services.GetRequiredService<IApplicationVersionProvider>().GetVersion(),
            application.Environment.EnvironmentName);

        // Run the applcication and wait
        application.Run();

        // Reached only after Run returns at host shutdown.
        logger.LogInformation("DORSANEX KPI stopped");
    }
}
