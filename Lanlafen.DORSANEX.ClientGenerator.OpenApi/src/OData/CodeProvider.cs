using System.Collections.Generic;
using System.Linq;
using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Validation;
using Microsoft.OpenApi.OData;

namespace Lanlafen.DORSANEX.ClientGenerator.OData
{
  /// <summary>
  /// Code generator class for OData EDM models
  /// </summary>
  public class CodeProvider
  {
    /// <summary>
    /// Generate C# code client from an OData EDM model
    /// </summary>
    /// <param name="model">OData EDM model</param>
    /// <param name="code">C# code client, empty when the model is not valid</param>
    /// <param name="errors">Validation errors of the model</param>
    /// <returns>True when the code was generated</returns>
    public bool TryGenerateCSharpCode(IEdmModel model, out string code, out string[] errors)
    {
      code = string.Empty;
      // The model is described as an OpenAPI document, and the client is generated from that with
      // the same settings as the OpenAPI clients.
      if (!model.Validate(out IEnumerable<EdmError> validationErrors))
      {
        errors = validationErrors.Select(x => x.ToString()).ToArray();
        return false;
      }

      var document = model.ConvertToOpenApi(new OpenApiConvertSettings());
      code = new OpenApi.CodeProvider().GenerateCSharpCode(document);
      errors = new string[0];
      return true;
    }
  }
}
