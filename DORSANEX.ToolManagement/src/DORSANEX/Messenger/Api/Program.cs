/*
 * Boots the web host: registers services, builds the app, maps default endpoints and the pipeline,
 * logs version and environment, then blocks serving requests until shutdown.
 */
using DORSANEX.Core.Services;
using DORSANEX.ToolManagement.Startup;
using System.Text;

namespace DORSANEX.Messenger.Api;

public class Program
{
    public static void Main(string[] args)
    {
        // Makes code-page encodings beyond the built-in set available to Encoding.GetEncoding for
        // the whole process.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        var builder = WebApplication.CreateBuilder(args);

        builder.AddServiceDefaults();

        builder.SetupBuilder(args);

        var app = builder.Build();

        app.MapDefaultEndpoints();

        app.SetupApplication();

        var logger = app.Services.GetRequiredService<ILogger<Program>>();

        logger.LogInformation("Starting DORSANEX ToolManagement {Version} {Environment}", app.Services.GetRequiredService<IApplicationVersionProvider>().GetVersion(), app.Environment.EnvironmentName);

        app.Run();

        // Runs only after Run returns at host shutdown.
        logger.LogInformation("DORSANEX ToolManagement stopped");

    }
}
