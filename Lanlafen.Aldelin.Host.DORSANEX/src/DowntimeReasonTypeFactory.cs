/*
 * Fills a downtime-reason-type entity from XML that holds only a name. The name is written to the
 * entity and also stored as its language values, and GetName returns the same name to the base
 * factory.
 */
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DowntimeReasonTypeFactory : BaseObjectXmlFactory<ReferenceBookOfDowntimeReasonType, DowntimeReasonTypeXml, XmlTaskResultDowntimeReasonType>
{
  public DowntimeReasonTypeFactory(
    IXmlTaskMapper mapper,
    IExtraFieldsService extraFieldsService
    ) : base(mapper, extraFieldsService)
  {
  }

  protected override string GetName(DowntimeReasonTypeXml xml)
  {
    return xml.Name;
  }

  protected override void InnerFill(ReferenceBookOfDowntimeReasonType entity, DowntimeReasonTypeXml xml)
  {
    entity.Name = xml.Name;
    InitializationHelper.SetLanguageValuesToEntity<ReferenceBookOfDowntimeReasonType>(entity
      , nameof(ReferenceBookOfDowntimeReasonType.Name), new LanguageValuesModel(xml.Name, null));
  }
}
