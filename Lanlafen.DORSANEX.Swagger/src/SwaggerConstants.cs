/*
 * Route parts for the Swagger setup: JSON is served at docs/{documentName}/docs.json, and the UI
 * at docs loads the common document from there.
 */
namespace Lanlafen.DORSANEX.Swagger;

public static class SwaggerConstants
{
  public static readonly string RoutePrefix = "docs";
  public static readonly string CommonName = "common";
  public static readonly string FileName = "docs.json";
  internal static readonly string RouteTemplate = RoutePrefix + "/{documentName}/" + FileName;
  internal static readonly string CommonEndpoint = CommonName + "/" + FileName;
}
