// Stand-in for Microsoft.OpenApi.OData's OpenApiConvertSettings: only the member its callers set.
namespace Microsoft.OpenApi.OData;

/// <summary>
/// Settings for <see cref="EdmModelOpenApiExtensions.ConvertToOpenApi"/>.
/// </summary>
public class OpenApiConvertSettings
{
  /// <summary>
  /// Validates the EDM model before converting it, and refuses an invalid one.
  /// </summary>
  public bool VerifyEdmModel { get; set; }
}
