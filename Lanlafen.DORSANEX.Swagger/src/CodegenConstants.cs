namespace Lanlafen.DORSANEX.Swagger;

/// <summary>
/// Code generator constants.
/// </summary>
public static class CodegenConstants
{
  /// <summary>
  /// Route prefix for OData document.
  /// </summary>
  public const string ODataRoutePrefix = "odata";

  /// <summary>
  /// Route prefix for OpenAPI document.
  /// </summary>
  public const string OpenApiRoutePrefix = "oas";

  /// <summary>
  /// Language prefix for C#.
  /// </summary>
  public const string CSharpLanguagePrefix = "cs";

  /// <summary>
  /// Language prefix for TypeScript.
  /// </summary>
  public const string TypeScriptLanguagePrefix = "ts";

  /// <summary>
  /// Route prefix for client code generator.
  /// </summary>
  public static readonly string RoutePrefix = "codegen";

  /// <summary>
  /// File name for generated code.
  /// </summary>
  public static readonly string DownloadFileName = "code";

  /// <summary>
  /// The pattern has no anchors, so it can match anywhere in the path. The document name takes
  /// everything after the language segment, slashes included, for example "codegen/oas/ts/v1/extra"
  /// gives "v1/extra".
  /// </summary>
  internal static readonly string RequestPattern =
    $"{RoutePrefix}/(?<type>{ODataRoutePrefix}|{OpenApiRoutePrefix})/(?<lang>{CSharpLanguagePrefix}|{TypeScriptLanguagePrefix})/(?<documentName>.+)";
}
