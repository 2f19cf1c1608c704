/*
 * Builds the web host's request pipeline. SetupApplicationAsync registers tracing, session, the
 * operator front-end, routing, CORS, authentication, authorization and a chain of custom
 * middleware, then maps controllers, metrics, three SignalR hubs and finally Ocelot.
 * UseOperatorApplication serves the operator single-page app under /arm. In production it serves a
 * built folder, and in development it proxies to a local development server. Registration order is
 * execution order, so moving a call changes which middleware sees a request first.
 */
using DORSANEX.Core.Tracing;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.FileProviders;
using Ocelot.Middleware;
using Prometheus;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Web;

public static class WebApplicationExtensions
{
    private static void UseOperatorApplication(this WebApplication app)
    {
        if (app.Environment.IsProduction())
        {
            app.UseResponseCompression();
            // PhysicalFileProvider needs an existing root directory, so the folder is created
            // first. Without this the provider would throw when no build is deployed. With an
            // empty folder, /arm simply finds no files.
            var operatorFolder = Path.Combine(app.Environment.ContentRootPath, "Client", "operator-v6", "build");
            Directory.CreateDirectory(operatorFolder);
            // UseDefaultFiles only rewrites a request for /arm to its index.html, so it must be
            // registered before UseStaticFiles, which then serves the rewritten file.
            app.UseDefaultFiles(new DefaultFilesOptions()
            {
                FileProvider = new PhysicalFileProvider(operatorFolder),
                RequestPath = "/arm",
            });
            app.UseStaticFiles(new StaticFileOptions()
            {
                RequestPath = "/arm",
                FileProvider = new PhysicalFileProvider(operatorFolder),
                ServeUnknownFileTypes = true,
                OnPrepareResponse = ctx =>
                {
                    // index.html is never cached, so a new deployment is picked up at once. Every
                    // other build asset gets a 30-day immutable cache (2592000 s = 30 × 86400).
                    if (ctx.File.PhysicalPath.EndsWith("index.html"))
                    {
                        ctx.Context.Response.Headers["Cache-Control"] = "no-cache";
                        ctx.Context.Response.Headers["Pragma"] = "no-cache";
                    }
                    else
                    {
                        ctx.Context.Response.Headers["Cache-Control"] = "public,max-age=2592000,immutable"; // ~1 month
                    }
                }
            });
        }

        if (app.Environment.IsDevelopment())
        {
            // Requests whose path starts with /arm enter a branch that proxies them to the
            // development server on port 3000 and never return to the main pipeline.
            app.MapWhen(context => context.Request.Path.StartsWithSegments("/arm"), armApp =>
            {
                armApp.UseSpa(spa =>
                {
                    spa.Options.SourcePath = "Client/operator-v6";
                    spa.UseProxyToSpaDevelopmentServer("http://localhost:3000/");
                });
            });
        }
    }

    public static async Task SetupApplicationAsync(this WebApplication app)
    {
        app.UseTracing();
        app.UseSession();

        app.UseOperatorApplication();

        app.UseStaticFiles();

        // Routing comes before CORS, authentication and authorization so they can read the
        // selected endpoint's metadata.
        app.UseRouting();

        app.UseMiddleware<DatabaseSessionPolicyMiddleware>();
        app.UseCors("DorsanexAllowSpecificOrigins");
        app.UseAuthentication();

        app.UseAuthorization();
        app.UseProxySwagger(SwaggerConstants.CommonName);

        app.UseMiddleware<SecurityAuditMiddleware>();
        app.UseMiddleware<CommonExceptionMiddleware>();
        app.UseMiddleware<SystemLocalizationScopeMiddleware>();
        app.UseMiddleware<DORSANEXWallMiddleware>();
        app.UseMiddleware<OrmSessionMiddleware>();
        app.UseMiddleware<ImpersonateMiddleware>();
        app.UseWebSockets();
        app.UseMiddleware<DorsanexServerProxyAuthorizationMiddleware>();

        app.UseEndpoints(endpoints =>
        {
            app.MapDefaultControllerRoute();
            endpoints.MapMetrics();
        });

        app.MapHub<DorsanexHub>("/dorsanexHub", options =>
        {
            // Each hub accepts only WebSockets and long polling as transports.
            options.Transports = Microsoft.AspNetCore.Http.Connections.HttpTransportType.WebSockets |
                                 Microsoft.AspNetCore.Http.Connections.HttpTransportType.LongPolling;
            options.TransportMaxBufferSize = long.MaxValue;
        });

        app.MapHub<OperatorHub>(SignalRConstants.OperatorHub, options =>
        {
            options.Transports = Microsoft.AspNetCore.Http.Connections.HttpTransportType.WebSockets |
                                 Microsoft.AspNetCore.Http.Connections.HttpTransportType.LongPolling;
            options.TransportMaxBufferSize = long.MaxValue;
        });

        app.MapHub<SignalRHub>("/signalr", options =>
        {
            options.Transports = Microsoft.AspNetCore.Http.Connections.HttpTransportType.WebSockets |
                                 Microsoft.AspNetCore.Http.Connections.HttpTransportType.LongPolling;
            options.TransportMaxBufferSize = long.MaxValue;
        });

        // Ocelot is added last, after every local endpoint and hub has been mapped.
        await app.UseOcelot();
    }
}
