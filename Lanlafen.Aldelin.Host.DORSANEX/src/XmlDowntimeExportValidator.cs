/*
 * Validates downtime export XML by pointing the base validator at the downtime namespace and at
 * the embedded XSD resource named here. The resource name must match the embedded file exactly.
 */
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Валидатор формата выгрузки простоев
  /// </summary>
  public class XmlDowntimeExportValidator : XmlValidatorBase<XmlDowntimeExportValidator>
  {
    protected override string XmlNamespace => "http://vendor.example/dorsanex/downtime";

    protected override string SchemaResourceName 
      => "Lanlafen.Aldelin.Host.DORSANEX.DORSANEXResources.Lanlafen.DORSANEX.Downtime.xsd";

    public XmlDowntimeExportValidator(ILocalizationService localizer) : base(localizer)
    {
    }
  }
}
