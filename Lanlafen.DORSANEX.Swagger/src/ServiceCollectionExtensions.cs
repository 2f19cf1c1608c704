/*
 * Wires OData-aware Swagger into ASP.NET Core: AddDorsanexSwagger makes one singleton
 * ODataSwaggerProvider serve the Swagger documents and, unless another provider is already
 * registered, act as the model registry; RegisterODataModel adds EDM models to that registry;
 * UseDorsanexSwagger adds the middleware and the JSON and UI endpoints.
 */
namespace Lanlafen.DORSANEX.Swagger;

using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.OData.Edm;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

public static class ServiceCollectionExtensions
{
  public static IServiceCollection AddDorsanexSwagger(this IServiceCollection services, OpenApiInfo openApiInfo)
  {
    services.AddSwaggerGen(c => {
      c.SwaggerDoc(SwaggerConstants.CommonName, openApiInfo);
      // Full type names as schema ids keep same-named types from different namespaces apart.
      c.CustomSchemaIds(type => type.ToString());
    });
    // Replace must come after AddSwaggerGen to override its ISwaggerProvider; forwarding to the
    // singleton keeps one shared instance despite the transient lifetime.
    services.Replace(
      new ServiceDescriptor(
        typeof(Swashbuckle.AspNetCore.Swagger.ISwaggerProvider),
        c => c.GetRequiredService<ODataSwaggerProvider>(),
        ServiceLifetime.Transient));
    services.AddSingleton<ODataSwaggerProvider>();
    services.TryAddTransient<IODataModelProvider>(c => c.GetService<ODataSwaggerProvider>());
    return services;
  }

  public static IRouteBuilder RegisterODataModel(this IRouteBuilder routeBuilder, string prefix, IEdmModel model)
  {
    // Resolves from the root provider, so this must run after AddDorsanexSwagger has registered the
    // services.
    var modelProvider = routeBuilder.ApplicationBuilder.ApplicationServices.GetRequiredService<IODataModelProvider>();
    modelProvider.Register(prefix, model);
    return routeBuilder;
  }

  public static IApplicationBuilder UseDorsanexSwagger(this IApplicationBuilder app, string title)
  {
    // This middleware is added ahead of the Swagger endpoints, so it runs before them on each
    // request.
    app.UseMiddleware<ODataCodegenMiddleware>();
    app.UseSwagger(
      x => {
        x.RouteTemplate = SwaggerConstants.RouteTemplate;
        x.OpenApiVersion = Microsoft.OpenApi.OpenApiSpecVersion.OpenApi3_0;
      });
    app.UseSwaggerUI(
      x => {
        x.RoutePrefix = SwaggerConstants.RoutePrefix;
        x.DocumentTitle = title;
        x.SwaggerEndpoint(SwaggerConstants.CommonEndpoint, SwaggerConstants.CommonName);
        x.DefaultModelRendering(Swashbuckle.AspNetCore.SwaggerUI.ModelRendering.Model);
        // A null expression turns on the UI filter box with no preset filter text.
        x.EnableFilter(null);
        x.EnableDeepLinking();
        x.DisplayOperationId();
        x.DisplayRequestDuration();
      });
    return app;
  }
}
