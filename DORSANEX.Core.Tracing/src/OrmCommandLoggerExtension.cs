/*
 * Sets up request tracing at startup. AddTracing binds the "Tracing" section to TracingOptions,
 * builds a Serilog file logger that writes compact JSON, and registers the middleware with that
 * logger; UseTracing adds the middleware to the pipeline.
 */
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Serilog;
using Serilog.Formatting.Compact;
using Serilog.Sinks.File;
using static System.StringComparer;

namespace DORSANEX.Core.Tracing;

public static class OrmCommandLoggerExtension
{
    private static readonly string DefaultSection = "Tracing";

    /// <summary>
    /// A relative path goes under the temp directory; an empty or blank path gives trace.json
    /// there.
    /// </summary>
    private static string GetCorrectPath(string path)
    {
        if (string.IsNullOrWhiteSpace(path))
            return Path.Combine(Path.GetTempPath(), "trace.json");
        return Path.IsPathFullyQualified(path) ? path : Path.Combine(Path.GetTempPath(), path);
    }

    public static IServiceCollection AddTracing(this WebApplicationBuilder builder)
    {
        var configurationSection = builder.Configuration.GetSection(DefaultSection);
        builder.Services.Configure<TracingOptions>(configurationSection);
        // Read only once, so later changes to Path do not move the file, while the middleware
        // still gets live options.
        var options = configurationSection.Get<TracingOptions>() ?? new TracingOptions();
        // Rolls at 100 MiB and keeps at most 31 files.
        var logger = new LoggerConfiguration()
            .WriteTo.File(new CompactJsonFormatter(), GetCorrectPath(options.Path), fileSizeLimitBytes: 104_857_600L, rollOnFileSizeLimit: true, retainedFileCountLimit: 31)
            .CreateLogger();
        builder.Services.AddScoped(s => new RequestDurationLoggingMiddleware(logger, s.GetRequiredService<IOptionsMonitor<TracingOptions>>()));
        return builder.Services;
    }

    public static IApplicationBuilder UseTracing(this WebApplication app)
    {
        return app.UseMiddleware<RequestDurationLoggingMiddleware>();
    }
}
