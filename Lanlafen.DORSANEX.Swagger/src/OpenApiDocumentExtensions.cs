/*
 * Adds one GET operation to an OpenAPI document that describes the codegen download route, so the
 * route shows up in the generated API description. Its three path parameters are restricted by
 * enums to the accepted API types, the languages and the document names. The document names are
 * the common document name followed by each passed OData key. The operation, its tag and its 200
 * and 404 responses are built first, then attached to the document's paths and tags.
 */
using Microsoft.OpenApi.Any;
using Microsoft.OpenApi.Models;

namespace Lanlafen.DORSANEX.Swagger;

/// <summary>
/// Contains extension methods for OpenAPI documents.
/// </summary>
public static class OpenApiDocumentExtensions
{
  /// <summary>
  /// Adds a client code generator request for the specified OData documents.
  /// </summary>
  /// <param name="document">The OpenAPI document to add the client code generator request to.</param>
  /// <param name="odataKeys">The documents paths.</param>
  public static OpenApiDocument AddCodegen(this OpenApiDocument document, string[] odataKeys)
  {
    var generatorTag = new OpenApiTag {
      Name = "Client code generator"
    };
    var generatorPath = new OpenApiPathItem {
      Description = "Client code generator"
    };
    var getClientType = new OpenApiOperation {
      OperationId = "Codegen"
    };
    // The same tag instance is added to the document's tag list at the end, so the operation
    // groups under a declared tag.
    getClientType.Tags.Add(generatorTag);

    getClientType.Extensions.Add("x-ms-docs-operation-type", new OpenApiString("operation"));

    // Parameters
    getClientType.Parameters.Add(new OpenApiParameter {
      Name = "type",
      Description = "API type",
      Required = true,
      In = ParameterLocation.Path,
      Schema = new OpenApiSchema {
        Type = "string",
        Format = "",
        Enum = new List<IOpenApiAny> {
          new OpenApiString(CodegenConstants.ODataRoutePrefix),
          new OpenApiString(CodegenConstants.OpenApiRoutePrefix)
        }
      }
    });

    getClientType.Parameters.Add(new OpenApiParameter {
      Name = "lang",
      Description = "Code language",
      Required = true,
      In = ParameterLocation.Path,
      Schema = new OpenApiSchema {
        Type = "string",
        Format = "",
        Enum = new List<IOpenApiAny> {
          new OpenApiString(CodegenConstants.CSharpLanguagePrefix),
          new OpenApiString(CodegenConstants.TypeScriptLanguagePrefix)
        }
      }
    });

    var validDocuments = new List<IOpenApiAny> {
      new OpenApiString(SwaggerConstants.CommonName)
    };
    // A null odataKeys throws here. Example: ["v1", "v2"] yields the enum [common name, "v1",
    // "v2"].
    foreach (var key in odataKeys) {
      validDocuments.Add(new OpenApiString(key));
    }

    // The template calls this parameter "document", while the middleware reads the same path
    // segment from its own regex group, so the two names need not match.
    getClientType.Parameters.Add(new OpenApiParameter {
      Name = "document",
      Description = "Document name",
      Required = true,
      In = ParameterLocation.Path,
      Schema = new OpenApiSchema {
        Type = "string",
        Format = "",
        Enum = validDocuments
      }
    });

    // Result
    getClientType.Responses.Add("200", new OpenApiResponse {
      Description = "File with generated code"
    });

    getClientType.Responses.Add("404", new OpenApiResponse {
      Description = "Document not found"
    });

    generatorPath.AddOperation(OperationType.Get, getClientType);
    // Paths is a dictionary, so calling AddCodegen twice on one document throws on this duplicate
    // key.
    document.Paths.Add($"/{CodegenConstants.RoutePrefix}/{{type}}/{{lang}}/{{document}}", generatorPath);
    document.Tags.Add(generatorTag);
    return document;
  }
}
