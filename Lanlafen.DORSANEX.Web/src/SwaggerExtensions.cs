/*
 * Sets up Swagger so that one UI can serve both this host's own API document and the documents of
 * registered microservices. AddProxySwagger configures document generation, swaps the default
 * Swagger providers for SwaggerProvider, and registers SwaggerUrls as a singleton. UseProxySwagger
 * must run only after AddProxySwagger has registered its services, because it resolves SwaggerUrls
 * with GetRequiredService, which throws if SwaggerUrls is missing. UseProxySwagger then serves the
 * JSON under the shared route template and points the UI's document list at SwaggerUrls.
 */
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.Swagger;
using Swashbuckle.AspNetCore.SwaggerGen;
using Swashbuckle.AspNetCore.SwaggerUI;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Web;

namespace Lanlafen.DORSANEX.Web
{
  public static class SwaggerExtensions {
    public static IServiceCollection AddProxySwagger(
      this IServiceCollection services,
      string title,
      string apiVersion)
    {
      services.AddSwaggerGen(options => {
        options.SwaggerDoc(SwaggerConstants.CommonName, new OpenApiInfo {Title = title, Version = apiVersion});
        options.EnableAnnotations();

        // Any System.Type property is described with this one plain string schema, so CLR types
        // are not reflected into object schemas.
        var typeSchema = new OpenApiSchema {
          Type = "string",
          Deprecated = false,
          Format = string.Empty,
          Nullable = false,
          Description = "CLR Type name"
        };
        options.MapType<System.Type>(() => typeSchema);
        // Schema ids come from the normalized type name instead of Swashbuckle's default selector.
        options.SchemaGeneratorOptions.SchemaIdSelector = Lanlafen.DORSANEX.Host.Contracts.TypeExtensions.GetNormalizedName;

        // Every XML file in the entry assembly's directory is loaded as documentation;
        // GetEntryAssembly can return null, and in that case no XML comments are added.
        var entryAssembly = System.Reflection.Assembly.GetEntryAssembly();
        if (entryAssembly != null) {
          var directory = Path.GetDirectoryName(entryAssembly.Location);
          if (directory != null) {
            var xmlFiles = Directory.GetFiles(directory, "*.xml");
            foreach (var xmlFile in xmlFiles) {
              options.IncludeXmlComments(xmlFile);
            }
          }
        }
      });


      // Replace overrides the providers that AddSwaggerGen registered. Both the sync and async
      // interfaces then resolve to SwaggerProvider, which falls back to microservice documents for
      // names it does not know.
      services.Replace(new ServiceDescriptor(typeof(ISwaggerProvider), typeof(SwaggerProvider), ServiceLifetime.Transient));
      services.Replace(new ServiceDescriptor(typeof(IAsyncSwaggerProvider), typeof(SwaggerProvider), ServiceLifetime.Transient));
      services.AddSingleton<SwaggerUrls>();
      return services;
    }

    public static IApplicationBuilder UseProxySwagger(
      this IApplicationBuilder app,
      string title)
    {
      app.UseSwagger(x => {
        x.RouteTemplate = SwaggerConstants.RouteTemplate;
      });

      app.UseSwaggerUI(x => {
        x.RoutePrefix = SwaggerConstants.RoutePrefix;
        x.DocumentTitle = title;
        // The UI takes its document list from SwaggerUrls, so the list also holds one entry for
        // each microservice in the repository.
        x.ConfigObject.Urls = app.ApplicationServices.GetRequiredService<SwaggerUrls>();
        x.InjectStylesheet("/dorsanex/Content/swagger.css", "screen");
        x.DefaultModelRendering(ModelRendering.Example);
        x.EnableFilter();
        x.EnableDeepLinking();
        x.DisplayRequestDuration();
      });
      return app;
    }
  }
}
