/*
 * Supplies the job export namespace and the embedded XSD resource name to the shared validator
 * base, which receives the localization service.
 */
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class XmlExportJobValidator: XmlValidatorBase<XmlExportJobValidator>
  {
    protected override string XmlNamespace => JobExportConstants.Xmlns;

    protected override string SchemaResourceName =>
      "Lanlafen.Aldelin.Host.DORSANEX.DORSANEXResources.Lanlafen.DORSANEX.JobExport.xsd";

    public XmlExportJobValidator(ILocalizationService localizer): base(localizer)
    {
    }
  }
}
