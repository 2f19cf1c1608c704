/*
 * Serves OpenAPI documents, first from a locally built SwaggerGenerator. When the generator
 * reports an unknown document name, it downloads the document from the microservice of that name.
 * The microservice's scheme, host and port come from the settings repository, and the document is
 * read from a fixed path on it. The document is then retitled with the display name, and every
 * path is prefixed with the microservice name.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.OpenApi.Models;
using Microsoft.OpenApi.Readers;
using Swashbuckle.AspNetCore.Swagger;
using Swashbuckle.AspNetCore.SwaggerGen;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Web
{
  public class SwaggerProvider : ISwaggerProvider, IAsyncSwaggerProvider {
    private readonly IInScopeExecutor<IMicroserviceSettingsRepository> microserviceSettingsExecutor;
    private readonly SwaggerGenerator defaultProvider;

    /// <summary>
    /// Local documents take priority; only UnknownSwaggerDocument triggers the remote lookup, and
    /// any other exception propagates.
    /// </summary>
    public OpenApiDocument GetSwagger(string documentName, string host = null, string basePath = null) {
      try {
        return this.defaultProvider.GetSwagger(documentName, host, basePath);
      }
      catch (UnknownSwaggerDocument) {
        return this.GetMicroserviceDocument(documentName, host, basePath);
      }
    }

    /// <summary>
    /// Same fallback as GetSwagger, but the remote fetch still runs synchronously inside this async
    /// method.
    /// </summary>
    public async Task<OpenApiDocument> GetSwaggerAsync(string documentName, string host = null, string basePath = null) {
      try {
        var document = await this.defaultProvider.GetSwaggerAsync(documentName, host, basePath);
        return document;
      }
      catch (UnknownSwaggerDocument) {
        return this.GetMicroserviceDocument(documentName, host, basePath);
      }
    }

    private OpenApiDocument GetMicroserviceDocument(string documentName, string host, string basePath) {
      var settings = this.microserviceSettingsExecutor.ExecuteRead(service => service.GetByName(documentName));
      // A document name that has no microservice settings ends in an ArgumentException.
      if (settings == null) {
        throw new ArgumentException(nameof(documentName));
      }

      var uriSource = new UriBuilder(settings.Scheme, settings.Host, settings.Port, "/docs/common/docs.json");
      var uri = uriSource.Uri;
      var displayName = settings.DisplayName;


      using (var handler = new HttpClientHandler()) {
        using (var httpClient = new HttpClient(handler)) {
          // .Result blocks until the download finishes, and a failed request surfaces as an
          // AggregateException.
          var content = httpClient.GetStringAsync(uri).Result;
          var reader = new OpenApiStringReader();
          var openApi = reader.Read(content, out var diagnostics);
          this.ProcessMicroserviceDocument(openApi, documentName, displayName);
          return openApi;
        }
      }
    }

    private void ProcessMicroserviceDocument(OpenApiDocument openApi, string documentName, string displayName) {
      openApi.Info.Title = displayName;
      // Paths are copied out before Clear, because the same dictionary cannot be changed while
      // iterating it. For example, with documentName billing, /api/items becomes
      // /billing/api/items.
      var paths = openApi.Paths.ToArray();
      openApi.Paths.Clear();
      foreach (var path in paths) {
        openApi.Paths.Add($"/{documentName}{path.Key}", path.Value);
      }
    }

    public SwaggerProvider(
      SwaggerGeneratorOptions options,
      IApiDescriptionGroupCollectionProvider apiDescriptionProvider,
      ISchemaGenerator schemaGenerator,
      IInScopeExecutor<IMicroserviceSettingsRepository> microserviceSettingsExecutor) {
      this.microserviceSettingsExecutor = microserviceSettingsExecutor;
      // The generator is constructed here rather than resolved, because ISwaggerProvider is
      // registered to this class itself.
      this.defaultProvider = new SwaggerGenerator(options, apiDescriptionProvider, schemaGenerator);
    }
  }
}
