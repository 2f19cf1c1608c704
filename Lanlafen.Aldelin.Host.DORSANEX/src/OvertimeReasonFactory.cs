/*
 * Copies an overtime reason's code, name and color from XML onto the entity and records the name
 * as its language values. GetName supplies the same name to the base factory.
 */
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class OvertimeReasonFactory : BaseObjectXmlFactory<ReferenceBookReasonsOfOvertime, OvertimeReasonXml, XmlTaskResultOvertimeReason>
{
  public OvertimeReasonFactory(
    IXmlTaskMapper mapper,
    IExtraFieldsService extraFieldsService
    ) : base(mapper, extraFieldsService)
  {
  }

  protected override string GetName(OvertimeReasonXml xml)
  {
    return xml.Name;
  }

  protected override void InnerFill(ReferenceBookReasonsOfOvertime destination, OvertimeReasonXml source)
  {
    destination.Code = source.Code;
    destination.Name = source.Name;  
    destination.Color = source.Color;
    // The name alone is also written through InitializationHelper, with null as the model's second
    // argument; code and color get no language values.
    InitializationHelper.SetLanguageValuesToEntity<ReferenceBookReasonsOfOvertime>(destination
        , nameof(ReferenceBookReasonsOfOvertime.Name), new LanguageValuesModel(source.Name, null));
    }
}
