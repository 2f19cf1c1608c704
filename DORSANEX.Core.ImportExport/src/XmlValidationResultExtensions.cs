/*
 * A result with any errors is turned into a thrown XmlValidationException; warnings alone pass.
 */
namespace DORSANEX.Core.ImportExport;

public static class XmlValidationResultExtensions
{
  public static void EnsureValid(this XmlValidationResult result)
  {
    if (result.HasErrors()) {
      throw new XmlValidationException(result);
    }
  }
}
