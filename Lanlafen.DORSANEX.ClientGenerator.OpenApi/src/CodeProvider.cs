using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using NSwag.CodeGeneration;
using NSwag.CodeGeneration.CSharp;
using NSwag.CodeGeneration.CSharp.Models;
using NSwag.CodeGeneration.TypeScript;
using NSwag.CodeGeneration.TypeScript.Models;
using Microsoft.OpenApi.Models;
using Microsoft.OpenApi.Writers;

namespace Lanlafen.DORSANEX.ClientGenerator.OpenApi
{
  /// <summary>
  /// Code generator class that uses OpenApiDocument extensions
  /// </summary>
  [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "<Client Generator - Pending>")]
  [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Client Generator - Pending>")]
  public class CodeProvider
  {
    /// <summary>
    /// Generate C# code client from OpenApiDocument
    /// </summary>
    /// <param name="document">OpenApiDocument</param>
    /// <returns>C# code client</returns>
    public string GenerateCSharpCode(OpenApiDocument document)
    {
      using (var memstrm = new StringWriter())
      {
        var writer = new OpenApiJsonWriter(memstrm);
        // The document is written as OpenAPI v3 JSON because the string overload parses that text
        // with NSwag; the two libraries share no object model, so JSON is the bridge.
        document.SerializeAsV3(writer);
        // Closing a StringWriter leaves its StringBuilder readable, so the text can still be taken
        // on the next line.
        memstrm.Close();
        return GenerateCSharpCode(memstrm.GetStringBuilder().ToString());
      }
    }

    /// <summary>
    /// Generate TypeScript code client from OpenApiDocument
    /// </summary>
    /// <param name="document">OpenApiDocument</param>
    /// <returns>TypeScript code client</returns>
    public string GenerateTScriptCode(OpenApiDocument document)
    {
      // The same JSON bridge as the C# overload, so both languages are generated from identical v3
      // text.
      using (var memstrm = new StringWriter())
      {
        var writer = new OpenApiJsonWriter(memstrm);
        document.SerializeAsV3(writer);
        memstrm.Close();
        return GenerateTScriptCode(memstrm.GetStringBuilder().ToString());
      }
    }

    /// <summary>
    /// Generate C# code client from OpenApi json
    /// </summary>
    /// <param name="openApiJson">OpenApi Document in json format</param>
    /// <returns>C# code client</returns>
    public string GenerateCSharpCode(string openApiJson)
    {
      // Blocks on the async parse with .Result, so any parse failure surfaces wrapped in an
      // AggregateException rather than the original exception type.
      var document = NSwag.OpenApiDocument.FromJsonAsync(openApiJson).Result;

      var settings = new CSharpClientGeneratorSettings()
      {
        ClassName = "{controller}Client",
        ClientClassAccessModifier = "public",
        OperationNameGenerator = new NSwag.CodeGeneration.OperationNameGenerators.MultipleClientsFromPathSegmentsOperationNameGenerator(),
        CSharpGeneratorSettings =
        {
          Namespace = "DORSANEX"
        }
      };

      // Full output puts the client classes and the DTO types into one file.
      var generator = new CSharpClientGenerator(document, settings);
      return generator.GenerateFile(ClientGeneratorOutputType.Full);
    }

    /// <summary>
    /// Generate TypeScript code client from OpenApi json
    /// </summary>
    /// <param name="openApiJson">OpenApi Document in json format</param>
    /// <returns>TypeScript code client</returns>
    public string GenerateTScriptCode(string openApiJson)
    {
      // Like the C# path, this blocks on the async parse, and failures arrive as
      // AggregateException.
      var document = NSwag.OpenApiDocument.FromJsonAsync(openApiJson).Result;

      var settings = new TypeScriptClientGeneratorSettings
      {
        ClassName = "{controller}Client",
        OperationNameGenerator = new NSwag.CodeGeneration.OperationNameGenerators.MultipleClientsFromPathSegmentsOperationNameGenerator(),
      };

      var generator = new TypeScriptClientGenerator(document, settings);
      return generator.GenerateFile(ClientGeneratorOutputType.Full);
    }

  }
}
