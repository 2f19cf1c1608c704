// Stand-in for Microsoft.OpenApi.OData's IEdmModel.ConvertToOpenApi extension: writes the entity sets,
// singletons and operation imports of the model's container as OpenAPI paths, and its schema types
// as component schemas named by their full EDM names.
using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Validation;
using Microsoft.OpenApi.Any;
using Microsoft.OpenApi.Models;

namespace Microsoft.OpenApi.OData;

public static class EdmModelOpenApiExtensions
{
  private const string Json = "application/json";

  /// <summary>
  /// Converts the model into an OpenAPI document.
  /// </summary>
  public static OpenApiDocument ConvertToOpenApi(this IEdmModel model, OpenApiConvertSettings settings)
  {
    if (settings.VerifyEdmModel && !model.Validate(out var errors))
      throw new InvalidOperationException("Invalid EDM model: " + string.Join("; ", errors.Select(error => error.ErrorMessage)));

    var document = new OpenApiDocument {
      Info = new OpenApiInfo { Title = model.EntityContainer?.Name ?? "OData", Version = "1.0" },
      Paths = new OpenApiPaths(),
      Components = new OpenApiComponents(),
      Tags = new List<OpenApiTag>(),
      Servers = new List<OpenApiServer>()
    };

    foreach (var type in model.SchemaElements.OfType<IEdmSchemaType>())
      document.Components.Schemas[type.FullName()] = TypeSchema(type);

    var container = model.EntityContainer;
    if (container == null)
      return document;

    foreach (var entitySet in container.EntitySets())
      AddEntitySet(document, entitySet);
    foreach (var singleton in container.Singletons())
      AddSingleton(document, singleton);
    foreach (var import in container.OperationImports())
      AddOperationImport(document, import);
    return document;
  }

  private static void AddEntitySet(OpenApiDocument document, IEdmEntitySet entitySet)
  {
    var tag = Tag(document, entitySet.Name);
    var entity = Reference(entitySet.EntityType());
    document.Paths["/" + entitySet.Name] = new OpenApiPathItem {
      Operations = {
        [OperationType.Get] = Operation(tag, "Get entities from " + entitySet.Name, "List" + entitySet.Name, null,
          Envelope(new OpenApiSchema { Type = "array", Items = entity })),
        [OperationType.Post] = Operation(tag, "Add new entity to " + entitySet.Name, "Create" + entitySet.Name, Body(entity), entity, "201")
      }
    };

    var keys = entitySet.EntityType().Key().ToArray();
    // One key reads Set({id}); a composite key names each part: Set(a={a},b={b}).
    var keySegment = keys.Length == 1
      ? "{" + keys[0].Name + "}"
      : string.Join(",", keys.Select(key => key.Name + "={" + key.Name + "}"));
    var path = new OpenApiPathItem {
      Operations = {
        [OperationType.Get] = Operation(tag, "Get entity from " + entitySet.Name + " by key", "Get" + entitySet.Name, null, entity),
        [OperationType.Patch] = Operation(tag, "Update entity in " + entitySet.Name, "Update" + entitySet.Name, Body(entity), null, "204"),
        [OperationType.Delete] = Operation(tag, "Delete entity from " + entitySet.Name, "Delete" + entitySet.Name, null, null, "204")
      }
    };
    foreach (var operation in path.Operations.Values)
      foreach (var key in keys)
        operation.Parameters.Add(new OpenApiParameter { Name = key.Name, In = ParameterLocation.Path, Required = true, Schema = Schema(key.Type) });
    document.Paths["/" + entitySet.Name + "(" + keySegment + ")"] = path;
  }

  private static void AddSingleton(OpenApiDocument document, IEdmSingleton singleton)
  {
    var tag = Tag(document, singleton.Name);
    var entity = Reference(singleton.EntityType());
    document.Paths["/" + singleton.Name] = new OpenApiPathItem {
      Operations = {
        [OperationType.Get] = Operation(tag, "Get " + singleton.Name, "Get" + singleton.Name, null, entity),
        [OperationType.Patch] = Operation(tag, "Update " + singleton.Name, "Update" + singleton.Name, Body(entity), null, "204")
      }
    };
  }

  private static void AddOperationImport(OpenApiDocument document, IEdmOperationImport import)
  {
    var operation = import.Operation;
    var tag = Tag(document, import.Name);
    var returns = operation.ReturnType == null ? null : Schema(operation.ReturnType);
    if (import is IEdmActionImport) {
      // An action is called with POST at /Name, its parameters in a JSON object body.
      var body = new OpenApiSchema { Type = "object" };
      foreach (var parameter in operation.Parameters)
        body.Properties[parameter.Name] = Schema(parameter.Type);
      var action = Operation(tag, "Invoke action " + import.Name, import.Name,
        operation.Parameters.Any() ? Body(body) : null, returns, returns == null ? "204" : "200");
      document.Paths["/" + import.Name] = new OpenApiPathItem { Operations = { [OperationType.Post] = action } };
      return;
    }

    // A function is called with GET at /Name(a={a},...), its parameters in the path.
    var function = Operation(tag, "Invoke function " + import.Name, import.Name, null,
      returns is { Type: "array" } ? Envelope(returns) : returns);
    foreach (var parameter in operation.Parameters)
      function.Parameters.Add(new OpenApiParameter { Name = parameter.Name, In = ParameterLocation.Path, Required = true, Schema = Schema(parameter.Type) });
    var arguments = string.Join(",", operation.Parameters.Select(parameter => parameter.Name + "={" + parameter.Name + "}"));
    document.Paths["/" + import.Name + "(" + arguments + ")"] = new OpenApiPathItem { Operations = { [OperationType.Get] = function } };
  }

  private static OpenApiTag Tag(OpenApiDocument document, string name)
  {
    var tag = document.Tags.FirstOrDefault(existing => existing.Name == name);
    if (tag == null)
      document.Tags.Add(tag = new OpenApiTag { Name = name });
    return tag;
  }

  private static OpenApiOperation Operation(OpenApiTag tag, string summary, string operationId, OpenApiRequestBody body, OpenApiSchema returns, string status = "200")
  {
    var operation = new OpenApiOperation {
      Summary = summary,
      OperationId = operationId,
      Tags = { tag },
      RequestBody = body,
      Responses = new OpenApiResponses {
        [status] = new OpenApiResponse { Description = "Success" },
        ["default"] = new OpenApiResponse { Description = "Error" }
      }
    };
    if (returns != null)
      operation.Responses[status].Content[Json] = new OpenApiMediaType { Schema = returns };
    return operation;
  }

  private static OpenApiRequestBody Body(OpenApiSchema schema) => new() {
    Required = true,
    Content = { [Json] = new OpenApiMediaType { Schema = schema } }
  };

  /// <summary>
  /// A collection answer in its response envelope: { "@odata.context": ..., "value": [...] }.
  /// </summary>
  private static OpenApiSchema Envelope(OpenApiSchema array) => new() {
    Type = "object",
    Properties = {
      ["@odata.context"] = new OpenApiSchema { Type = "string" },
      ["value"] = array
    }
  };

  private static OpenApiSchema Reference(IEdmSchemaType type) => new() {
    Reference = new OpenApiReference { Type = ReferenceType.Schema, Id = type.FullName() }
  };

  private static OpenApiSchema TypeSchema(IEdmSchemaType type)
  {
    switch (type) {
      case IEdmEnumType enumType:
        return new OpenApiSchema {
          Type = "string",
          Title = enumType.Name,
          Enum = enumType.Members.Select(member => (IOpenApiAny)new OpenApiString(member.Name)).ToList()
        };
      case IEdmStructuredType structuredType:
        // Inherited properties are written out in each derived type.
        var schema = new OpenApiSchema { Type = "object", Title = type.Name };
        foreach (var property in structuredType.Properties())
          schema.Properties[property.Name] = Schema(property.Type);
        if (structuredType is IEdmEntityType entityType)
          schema.Required = new HashSet<string>(entityType.Key().Select(key => key.Name));
        return schema;
      case IEdmTypeDefinition definition:
        return Primitive(definition.UnderlyingType.PrimitiveKind);
      default:
        return new OpenApiSchema { Type = "object", Title = type.Name };
    }
  }

  private static OpenApiSchema Schema(IEdmTypeReference type)
  {
    OpenApiSchema schema;
    if (type.IsCollection())
      return new OpenApiSchema { Type = "array", Items = Schema(type.AsCollection().ElementType()) };
    if (type.IsPrimitive())
      schema = Primitive(type.AsPrimitive().PrimitiveKind());
    else if (type.Definition is IEdmSchemaType schemaType)
      schema = Reference(schemaType);
    else
      schema = new OpenApiSchema { Type = "object" };
    // A reference cannot carry nullable itself, so a nullable one is wrapped.
    if (type.IsNullable)
      schema = schema.Reference == null
        ? Nullable(schema)
        : new OpenApiSchema { AllOf = { schema }, Nullable = true };
    return schema;
  }

  private static OpenApiSchema Nullable(OpenApiSchema schema)
  {
    schema.Nullable = true;
    return schema;
  }

  private static OpenApiSchema Primitive(EdmPrimitiveTypeKind kind) => kind switch {
    EdmPrimitiveTypeKind.Boolean => new OpenApiSchema { Type = "boolean" },
    EdmPrimitiveTypeKind.Byte or EdmPrimitiveTypeKind.SByte or EdmPrimitiveTypeKind.Int16 or EdmPrimitiveTypeKind.Int32
      => new OpenApiSchema { Type = "integer", Format = "int32" },
    EdmPrimitiveTypeKind.Int64 => new OpenApiSchema { Type = "integer", Format = "int64" },
    EdmPrimitiveTypeKind.Single => new OpenApiSchema { Type = "number", Format = "float" },
    EdmPrimitiveTypeKind.Double => new OpenApiSchema { Type = "number", Format = "double" },
    EdmPrimitiveTypeKind.Decimal => new OpenApiSchema { Type = "number", Format = "decimal" },
    EdmPrimitiveTypeKind.Guid => new OpenApiSchema { Type = "string", Format = "uuid" },
    EdmPrimitiveTypeKind.DateTimeOffset => new OpenApiSchema { Type = "string", Format = "date-time" },
    EdmPrimitiveTypeKind.Date => new OpenApiSchema { Type = "string", Format = "date" },
    EdmPrimitiveTypeKind.TimeOfDay => new OpenApiSchema { Type = "string", Format = "time" },
    EdmPrimitiveTypeKind.Duration => new OpenApiSchema { Type = "string", Format = "duration" },
    EdmPrimitiveTypeKind.Binary or EdmPrimitiveTypeKind.Stream => new OpenApiSchema { Type = "string", Format = "byte" },
    _ => new OpenApiSchema { Type = "string" }
  };
}
