using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics.HealthChecks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Hosting;

namespace DORSANEX.All.ServiceDefaults;

/// <summary>
/// What every program of the product adds before its own setup: the health checks, and the
/// endpoints that answer them.
/// </summary>
public static class Extensions
{
    public const string HealthEndpointPath = "/health";
    public const string AlivenessEndpointPath = "/alive";

    private const string LiveTag = "live";

    /// <summary>
    /// Registers the health checks; with addDefaultHealthChecks the "self" check tells that the
    /// process answers, which is what the aliveness endpoint reports.
    /// </summary>
    public static TBuilder AddServiceDefaults<TBuilder>(this TBuilder builder, bool addDefaultHealthChecks = true)
        where TBuilder : IHostApplicationBuilder
    {
        var healthChecks = builder.Services.AddHealthChecks();
        if (addDefaultHealthChecks)
            healthChecks.AddCheck("self", () => HealthCheckResult.Healthy(), [LiveTag]);

        return builder;
    }

    /// <summary>
    /// /health runs every registered check; /alive only those tagged "live". Both answer 200 with
    /// "Healthy" or 503 with "Unhealthy".
    /// </summary>
    public static WebApplication MapDefaultEndpoints(this WebApplication app)
    {
        app.MapHealthChecks(HealthEndpointPath);
        app.MapHealthChecks(AlivenessEndpointPath, new HealthCheckOptions
        {
            Predicate = registration => registration.Tags.Contains(LiveTag)
        });

        return app;
    }
}
