/*
 * Builds one OpenAPI document that combines the ordinary controller API with every registered
 * OData EDM model. GetSwagger first asks a wrapped SwaggerGenerator for the normal document. It
 * then converts each model to OpenAPI, rewrites the array responses of its actions, and merges the
 * result in under the model's path prefix. Models are kept in a dictionary keyed by prefix, which
 * Register fills and Models exposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.OData.Edm;
using Microsoft.OpenApi.Models;
using Microsoft.OpenApi.OData;
using Swashbuckle.AspNetCore.Swagger;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace Lanlafen.DORSANEX.Swagger
{
  public class ODataSwaggerProvider: ISwaggerProvider, IODataModelProvider
  {
    private readonly ISwaggerProvider defaultProvider;
    /// <summary>
    /// Keys are the prefixes exactly as registered; they are trimmed and given a leading slash only
    /// when the document is built.
    /// </summary>
    private readonly Dictionary<string,IEdmModel> modelsByPrefix = new Dictionary<string, IEdmModel>();

    public IEnumerable<Tuple<string, IEdmModel>> Models
    {
      // The projection is lazy, so it reads the dictionary each time it is enumerated.
      get { return modelsByPrefix.Select(x => Tuple.Create(x.Key, x.Value)); }
    }

    public OpenApiDocument GetSwagger(string documentName, string host = null, string basePath = null)
    {
      var swagger = defaultProvider.GetSwagger(documentName, host, basePath);

      // Model validation is turned off for the conversion.
      var settings = new OpenApiConvertSettings {VerifyEdmModel = false};
      foreach (var pair in modelsByPrefix) {
        var prefix = pair.Key;
        var model = pair.Value;
        var odataApi = model.ConvertToOpenApi(settings);
        AdjustActionsReturnTypes(model, odataApi);
        // For example, a prefix " odata " becomes "/odata", so the path "/People" is merged as
        // "/odata/People".
        var openApiPrefix = prefix.Trim();
        if (!openApiPrefix.StartsWith("/"))
          openApiPrefix = "/" + openApiPrefix;
        Merge(swagger, odataApi, openApiPrefix);
      }

      swagger.AddCodegen(modelsByPrefix.Keys.ToArray());

      swagger.Servers.Clear();
      foreach (var server in swagger.Servers)
        server.Url = "/";

      return swagger;
    }

    private static void AdjustActionsReturnTypes(IEdmModel model, OpenApiDocument odataApi)
    {
      // Only instances of the concrete EdmAction class are matched, not other IEdmAction
      // implementations.
      var actions = model.SchemaElements.OfType<EdmAction>().Select(a => a.Name).ToArray();
      var pathsAndResponses =
        from path in odataApi.Paths
          .Where(path => actions.Contains(path.Key.TrimStart('/')))
        from operation in path.Value.Operations.Values
        from response in operation.Responses
        where response.Key != "default"
        from content in response.Value.Content.Values
        where content.Schema.Type == "array"
        select content;

      foreach (var content in pathsAndResponses)
        content.Schema = new OpenApiSchema {
          Type = "object",
          Properties = new Dictionary<string, OpenApiSchema> {
            {"@odata.context", new OpenApiSchema {
              Type = "string"
            }},
            {"value", content.Schema}
          }
        };
    }

    /// <summary>
    /// Copies paths with the prefix prepended, and copies components, tags and servers as they are,
    /// into the default document.
    /// </summary>
    private void Merge(OpenApiDocument defaultApi, OpenApiDocument odataApi, string prefix)
    {
      if (odataApi.Paths != null) {
        foreach (var path in odataApi.Paths)
          defaultApi.Paths.Add(prefix + path.Key, path.Value);
      }

      if (odataApi.Components != null) {
        foreach (var example in odataApi.Components.Examples)
          defaultApi.Components.Examples.Add(example.Key, example.Value);
        foreach (var parameter in odataApi.Components.Parameters)
          defaultApi.Components.Parameters.Add(parameter.Key, parameter.Value);
        foreach (var response in odataApi.Components.Responses)
          defaultApi.Components.Responses.Add(response.Key, response.Value);
        foreach (var schema in odataApi.Components.Schemas)
          defaultApi.Components.Schemas.Add(schema.Key, schema.Value);
      }

      if (odataApi.Tags != null) {
        foreach (var tag in odataApi.Tags)
          defaultApi.Tags.Add(tag);
      }

      if (odataApi.Servers != null) {
        foreach (var server in odataApi.Servers)
          defaultApi.Servers.Add(server);
      }
    }

    public void Register(string pathPrefix, IEdmModel model)
    {
      // Registering the same prefix again replaces the earlier model.
      modelsByPrefix[pathPrefix] = model;
    }

    public ODataSwaggerProvider(SwaggerGeneratorOptions options, IApiDescriptionGroupCollectionProvider apiDescriptionProvider, ISchemaGenerator schemaGenerator)
    {
      // The default generator is built from the same options and services, so non-OData endpoints
      // are described as usual.
      defaultProvider = new SwaggerGenerator(options, apiDescriptionProvider, schemaGenerator);
    }
  }
}
