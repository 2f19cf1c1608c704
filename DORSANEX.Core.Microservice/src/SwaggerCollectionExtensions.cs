/*
 * Sets up Swagger generation with a single document named "common" and serves it, with Swagger UI,
 * under the "docs" prefix. The constants tie together the generator's document name, the JSON
 * route and the UI's endpoint.
 */
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.OpenApi.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Swashbuckle.AspNetCore.SwaggerGen;
using Swashbuckle.AspNetCore.SwaggerUI;

namespace DORSANEX.Core.Microservice;

public static class SwaggerConstants
{
    public static readonly string RoutePrefix = "docs";
    public static readonly string CommonName = "common";
    
    public static readonly string FileName = "docs.json";
    /// <summary>
    /// Gives "docs/{documentName}/docs.json", so the common document is served at
    /// docs/common/docs.json.
    /// </summary>
    internal static readonly string RouteTemplate = $"{RoutePrefix}/{{documentName}}/{FileName}";
    /// <summary>
    /// Relative to the UI page under docs/, this resolves to the same docs/common/docs.json.
    /// </summary>
    internal static readonly string CommonEndpoint = $"{CommonName}/{FileName}";
}

public static class SwaggerServiceCollectionExtensions
{
    public static IServiceCollection AddDorsanexSwagger(this IServiceCollection services, OpenApiInfo openApiInfo)
    {
        services.AddSwaggerGen(c =>
        {
            c.SwaggerDoc(SwaggerConstants.CommonName, openApiInfo);
            // Type.ToString() gives namespace-qualified names, so same-named types from different
            // namespaces get distinct schema ids.
            c.CustomSchemaIds(type => type.ToString());
        });

        return services;
    }

    public static IApplicationBuilder UseDorsanexSwagger(this IApplicationBuilder app, string title)
    {
        app.UseSwagger(x =>
        {
            x.RouteTemplate = SwaggerConstants.RouteTemplate;
        });

        app.UseSwaggerUI(x =>
        {
            x.RoutePrefix = SwaggerConstants.RoutePrefix;
            x.DocumentTitle = title;
            x.SwaggerEndpoint(SwaggerConstants.CommonEndpoint, SwaggerConstants.CommonName);
            x.DefaultModelRendering(ModelRendering.Model);
            x.EnableFilter();
            x.EnableDeepLinking();
            x.DisplayOperationId();
            x.DisplayRequestDuration();
        });

        return app;
    }
}
