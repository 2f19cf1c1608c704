using System;
using System.Linq;
using DORSANEX.Core.Microservice.Http;
using DORSANEX.Core.Microservice.Descriptors.Services;
using DORSANEX.Core.Microservice.Middleware;
using DORSANEX.Core.Microservice.Options;
using DORSANEX.Core.Microservice.SignalR;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using NSwag.Generation.AspNetCore;
using NJsonSchema.Generation;

namespace DORSANEX.Core.Microservice.Startup;

public static class StartupExtensions
{
    /// <summary>
    /// Fails startup before authentication is added if the required permissions are not available,
    /// so a misconfigured service never begins serving requests.
    /// </summary>
    public static void UseDorsanexAuthorization(this IApplicationBuilder builder)
    {
        if (builder == null)
        {
            throw new ArgumentNullException(nameof(builder));
        }
        var permissionsDescriptorService = builder.ApplicationServices.GetRequiredService<IPermissionDescriptorService>();
        permissionsDescriptorService.EnsureRequiredPermissionsAreAvailable();
        
        builder.UseAuthentication();
    }
    
    /// <summary>
    /// Configures the application's request processing pipeline with a collection of built-in middleware.
    /// Middleware is executed in the order it is added: each piece can handle a request,
    /// invoke the next delegate to continue processing, and optionally short-circuit execution.
    /// </summary>
    /// <param name="builder">
    /// The <see cref="IApplicationBuilder"/> to attach the middleware to.
    /// </param>
    /// <remarks>
    /// Order matters. The included components are higher-level features that must run before lower-level ones.
    /// In general:
    /// - Error handling (e.g. <see cref="GlobalExceptionMiddleware"/>) should be very early in the chain
    ///   so it can catch exceptions from the rest of the pipeline.
    /// - Logging and other cross-cutting concerns should be placed in the middle so they can
    ///   handle every request but still benefit from earlier components (such as error handling).
    /// - Components that enrich the HTTP context (for example <see cref="VersionInjectionMiddleware"/>)
    ///   should be closer to the end of the chain so all earlier handlers have access to the enriched context.
    /// </remarks>
    public static void UseDorsanexMiddleware(this IApplicationBuilder builder)
    {
        if (builder == null)
        {
            throw new ArgumentNullException(nameof(builder));
        }
        
        // Registration order is execution order: the localization scope wraps everything, the
        // exception middleware then catches failures from logging, version injection and every
        // later component.
        builder.UseMiddleware<HttpContextLocalizationScopeMiddleware>();
        builder.UseMiddleware<GlobalExceptionMiddleware>();
        builder.UseMiddleware<LoggingMiddleware>();
        builder.UseMiddleware<VersionInjectionMiddleware>();
    }

    /// <summary>
    /// Returns a setup object instead of the collection, so further infrastructure configuration is
    /// chained on that object.
    /// </summary>
    public static DorsanexMicroserviceInfrastructureSetup AddDorsanexMicroserviceInfrastructure(this IServiceCollection services,
        Func<MicroserviceOptions.DorsanexMicroserviceOptionsBuilderStart, MicroserviceOptions.DorsanexMicroserviceOptionsBuilderEnd> optionsBuilder,
        Action<IMvcBuilder> mvcOptionsBuilder = null)
    {
        if (services == null)
        {
            throw new ArgumentNullException(nameof(services));
        }
        return new DorsanexMicroserviceInfrastructureSetup(services, optionsBuilder, mvcOptionsBuilder);
    }

    /// <summary>
    /// Only the first bound address is checked; with no server addresses feature or no addresses,
    /// null is passed on.
    /// </summary>
    private static void ValidatePortUniqueness(IApplicationBuilder builder)
    {
        var networkService = builder.ApplicationServices.GetRequiredService<INetworkService>();
        
        networkService.EnsurePortIsNotInUse(builder.ServerFeatures.Get<IServerAddressesFeature>()?.Addresses?.FirstOrDefault());
    }

    public static void UseDorsanexMicroserviceInfrastructure(this IApplicationBuilder builder)
    {
        if (builder == null)
        {
            throw new ArgumentNullException(nameof(builder));
        }

        // The settings and the descriptor are served as OData under "odata/core", where the host
        // routes "<service>/odata/core".
        var options = builder.ApplicationServices.GetRequiredService<MicroserviceOptions.DorsanexMicroserviceOptions>();
        builder.UseMvc(routes => new ODataCoreRouteSetup(new OData.CoreOdataModelBuilder(options)).Configure(routes));
    }

    public static void ConfigureBaseOptions(this WebApplicationBuilder builder)
    {
        builder.Services.ConfigureBaseOptions(builder.Configuration);
    }

    public static void ConfigureBaseOptions(this IServiceCollection services, IConfiguration configuration)
    {
        // Binding non-public properties lets configuration fill members with private setters on
        // the options class.
        services.Configure<Options.MicroserviceOptions>(configuration, x => x.BindNonPublicProperties = true);
        // Registered as transient so the post-configure step runs after binding each time the
        // options are built.
        services.AddTransient<IPostConfigureOptions<Options.MicroserviceOptions>, PostConfigureMicroserviceOptions>();
    }
    /// <summary>
    /// Reference types default to nullable in the generated schema; the caller's configure runs
    /// last and can override both settings.
    /// </summary>
    public static IServiceCollection AddNswag(this IServiceCollection services, Action<AspNetCoreOpenApiDocumentGeneratorSettings> configure = null)
    {
        services.AddSwaggerDocument(config =>
        {
            config.DefaultResponseReferenceTypeNullHandling = ReferenceTypeNullHandling.Null;
            config.SchemaSettings.DefaultReferenceTypeNullHandling = ReferenceTypeNullHandling.Null;
            configure?.Invoke(config);
        });
        return services;
    }
}
