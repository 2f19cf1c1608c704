/*
 * Passes the expected XML namespace and schema resource name to the base validator, and exposes
 * its Validate through the ITaskValidator interface.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using global::DORSANEX.Core.ImportExport;
using global::DORSANEX.Core.Localization;

public class DORSANEXTaskValidator : XmlValidatorBase<DORSANEXTaskValidator>, ITaskValidator
{
  public DORSANEXTaskValidator(ILocalizationService localizer)
    : base(localizer) { }

  protected override string XmlNamespace => "http://x-tensive.com/dorsanex/task";
  protected override string SchemaResourceName =>
    "Lanlafen.Aldelin.Host.DORSANEX.DORSANEXResources.Lanlafen.DORSANEX.Tasks.xsd";

  XmlValidationResult ITaskValidator.Validate(string xml)
  {
    return base.Validate(xml);
  }
}
