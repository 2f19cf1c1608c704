/*
 * Fills a downtime-reason entity from its XML: the name with its language values, the two
 * permission flags, color, category, and a reason type looked up by name.
 */
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DowntimeReasonFactory : BaseObjectXmlFactory<ReferenceBookReasonsOfDowntime, DowntimeReasonXml, XmlTaskResultDowntimeReason>
{
  public DowntimeReasonFactory(
    IXmlTaskMapper mapper,
    IExtraFieldsService extraFieldsService
    ) : base(mapper, extraFieldsService)
  {
  }

  protected override string GetName(DowntimeReasonXml xml)
  {
    return xml.Name;
  }

  protected override void InnerFill(ReferenceBookReasonsOfDowntime entity, DowntimeReasonXml xml)
  {
    entity.Name = xml.Name;
    InitializationHelper.SetLanguageValuesToEntity<ReferenceBookReasonsOfDowntime>(entity
      , nameof(ReferenceBookReasonsOfDowntime.Name), new LanguageValuesModel(xml.Name, null));
    entity.AllowSetInAnalytics = xml.AllowSetInAnalytics;
    entity.AllowSetInOperator = xml.AllowSetInOperator;
    entity.Color = xml.Color;
    entity.ReasonCategory = xml.ReasonCategory;
    // ReasonType must be present, since its Name is read directly; the referenced type entity is
    // then fetched with GetOrThrow using that name.
    entity.ReasonType = GetOrThrow<ReferenceBookOfDowntimeReasonType>(xml.ReasonType.Name);
  }
}
