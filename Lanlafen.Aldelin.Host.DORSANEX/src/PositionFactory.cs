/*
 * Fills a position entity from XML by writing its name both to the entity and to the entity's
 * language values; GetName hands the same name to the base factory.
 */
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class PositionFactory : BaseObjectXmlFactory<ReferenceBookOfPositions, PositionXml, XmlTaskResultPosition>
{
  public PositionFactory(
    IXmlTaskMapper mapper,
    IExtraFieldsService extraFieldsService
    ) : base(mapper, extraFieldsService)
  {
  }

  protected override string GetName(PositionXml xml)
  {
    return xml.Name;
  }

  protected override void InnerFill(ReferenceBookOfPositions destination, PositionXml source)
  {
    destination.Name = source.Name;
    InitializationHelper.SetLanguageValuesToEntity<ReferenceBookOfPositions>(destination
        , nameof(ReferenceBookOfPositions.Name), new LanguageValuesModel(source.Name, null));
  }
}
