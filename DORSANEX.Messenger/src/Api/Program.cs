/*
 * Starts the messenger web host. It registers code-page encodings, lets the startup extensions
 * register services and then build the request pipeline, and logs the version and environment. It
 * then blocks in Run until the host shuts down.
 */
using DORSANEX.All.ServiceDefaults;
using DORSANEX.Core.Services;
using DORSANEX.Messenger.Startup;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using System.Text;

namespace DORSANEX.Messenger.Api;

public class Program
{
   public static void Main(string[] args)
   {
      // Done first so that code-page encodings, which .NET does not include by default, can be
      // obtained through Encoding.GetEncoding by any later code.
      Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

      var builder = WebApplication.CreateBuilder(args);

      builder.AddServiceDefaults();
      builder.SetupBuilder(args);

      // Build fixes the service collection, so every registration made in SetupBuilder has to
      // happen before this line.
      var app = builder.Build();

      app.MapDefaultEndpoints();

      app.SetupApplication();

      var logger = app.Services.GetRequiredService<ILogger<Program>>();

      logger.LogInformation("Starting DORSANEX Messenger {Version} {Environment}", 
         app.Services.GetRequiredService<IApplicationVersionProvider>().GetVersion(), 
         app.Environment.EnvironmentName);

      app.Run();
      
      // Reached only after Run returns, once the host has stopped.
      logger.LogInformation("DORSANEX Messenger stopped");
   }
}
