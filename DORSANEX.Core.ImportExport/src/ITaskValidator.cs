/*
 * Contract that checks XML text and reports errors and warnings.
 */
namespace DORSANEX.Core.ImportExport;

public interface ITaskValidator
{
  XmlValidationResult Validate(string xml);
}
