/*
 * Builds the request pipeline: tracing, session, operator front-end hosting, static files,
 * routing, CORS, authentication and a chain of custom middleware, then controllers, metrics and
 * three SignalR hubs, with Ocelot last. Registration order is the order requests pass through, so
 * the call sequence matters.
 */
using System.IO;
using System.Threading.Tasks;
using DORSANEX.Core.Tracing;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Ocelot.Middleware;
using Prometheus;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Web.Startup;

public static class WebApplicationExtensions
{
    private static void UseOperatorApplication(this WebApplication app)
    {
        // Environments other than Production and Development get neither branch, so /operatorNew
        // and /arm are not served there.
        if (app.Environment.IsProduction())
        {
            app.UseResponseCompression();

            var clientOperatorBuildPath = Path.Combine(app.Environment.ContentRootPath, "Client", "operator", "build");
            var clientOperatorV6BuildPath = Path.Combine(app.Environment.ContentRootPath, "Client", "operator-v6", "build");

            // PhysicalFileProvider throws when its root directory is missing, so the build folders
            // are created first, even if empty.
            Directory.CreateDirectory(clientOperatorBuildPath);
            Directory.CreateDirectory(clientOperatorV6BuildPath);

            // Default-files middleware only rewrites a directory request such as /arm/ to
            // /arm/index.html, so it must come before the matching static-files middleware that
            // serves the file.
            app.UseDefaultFiles(
                new DefaultFilesOptions
                {
                    FileProvider = new PhysicalFileProvider(clientOperatorBuildPath),
                    RequestPath = "/operatorNew"
                });

            app.UseDefaultFiles(
                new DefaultFilesOptions
                {
                    FileProvider = new PhysicalFileProvider(clientOperatorV6BuildPath),
                    RequestPath = "/arm"
                });

            // ServeUnknownFileTypes lets bundle files with unrecognised extensions still be
            // returned.
            app.UseStaticFiles(
                new StaticFileOptions
                {
                    RequestPath = "/operatorNew",
                    FileProvider = new PhysicalFileProvider(clientOperatorBuildPath),
                    ServeUnknownFileTypes = true
                });

            app.UseStaticFiles(
                new StaticFileOptions
                {
                    RequestPath = "/arm",
                    FileProvider = new PhysicalFileProvider(clientOperatorV6BuildPath),
                    ServeUnknownFileTypes = true
                });
        }

        if (app.Environment.IsDevelopment())
        {
            // MapWhen branches matching requests off the main pipeline, so they never reach
            // middleware added after this call.
            app.MapWhen(context => context.Request.Path.StartsWithSegments("/operatorNew"),
                operatorApp =>
                {
                    operatorApp.UseSpa(
                        spa =>
                        {
                            spa.Options.SourcePath = "Client/operator";
                            // Proxies to a separately started dev server on port 3001; the /arm
                            // branch uses port 3000.
                            spa.UseProxyToSpaDevelopmentServer("http://localhost:3001/");
                        });
                });

            app.MapWhen(context => context.Request.Path.StartsWithSegments("/arm"),
                armApp =>
                {
                    armApp.UseSpa(
                        spa =>
                        {
                            spa.Options.SourcePath = "Client/operator-v6";
                            spa.UseProxyToSpaDevelopmentServer("http://localhost:3000/");
                        });
                });
        }
    }

    public static async Task SetupApplication(this WebApplication app)
    {
        app.UseTracing();
        app.UseSession();
        app.UseOperatorApplication();
        app.UseStaticFiles();
        // Routing must precede CORS, authentication and authorization so they can see the selected
        // endpoint.
        app.UseRouting();
        app.UseCors("DorsanexAllowSpecificOrigins");
        app.UseAuthentication();
        app.UseAuthorization();
        app.UseProxySwagger(SwaggerConstants.CommonName);
        // These run in registration order, after authentication has set the user.
        app.UseMiddleware<SecurityAuditMiddleware>();
        app.UseMiddleware<CommonExceptionMiddleware>();
        app.UseMiddleware<SystemLocalizationScopeMiddleware>();
        app.UseMiddleware<DORSANEXWallMiddleware>();
        app.UseMiddleware<OrmSessionMiddleware>();
        app.UseMiddleware<ImpersonateMiddleware>();
        
        app.UseEndpoints(endpoints =>
            {
                // MapMetrics exposes Prometheus metrics, at /metrics by default.
                app.MapDefaultControllerRoute();
                endpoints.MapMetrics();
            });

        app.MapHub<DorsanexHub>(SignalRConstants.DorsanexHub, options =>
        {
            // Server-Sent Events is excluded, and the buffer limit is raised to its maximum so
            // writes are not held back by backpressure.
            options.Transports = HttpTransportType.WebSockets | HttpTransportType.LongPolling;
            options.TransportMaxBufferSize = long.MaxValue;
        });
        
        app.MapHub<OperatorHub>(SignalRConstants.OperatorHub, options =>
        {
            options.Transports = HttpTransportType.WebSockets | HttpTransportType.LongPolling;
            options.TransportMaxBufferSize = long.MaxValue;
        });
        
        app.MapHub<SignalRHub>(SignalRConstants.SignalRHub, options =>
        {
            options.Transports = HttpTransportType.WebSockets | HttpTransportType.LongPolling;
            options.TransportMaxBufferSize = long.MaxValue;
        });

        // Ocelot handles what nothing earlier answered; WebSockets middleware is added just before
        // it so upgraded connections can be proxied.
        app.UseWebSockets();
        await app.UseOcelot();
    }
}
