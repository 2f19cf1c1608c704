/*
 * Fills a control-program processing-type entity from XML: the name goes onto the entity and into
 * its language values, and GetName returns the same name to the base factory.
 */
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProcessingTypeFactory : BaseObjectXmlFactory<ReferenceBookOfControlProgramProcessingType, ProcessingTypeXml, XmlTaskResultProcessingType>
{
  public ProcessingTypeFactory(
    IXmlTaskMapper mapper,
    IExtraFieldsService extraFieldsService
    ) : base(mapper, extraFieldsService)
  {
  }

  protected override string GetName(ProcessingTypeXml xml)
  {
    return xml.Name;
  }

  protected override void InnerFill(ReferenceBookOfControlProgramProcessingType destination, ProcessingTypeXml source)
  {
    destination.Name = source.Name;
    // The language model gets the XML name with null as its second argument, the same call the
    // other single-name factories make.
    InitializationHelper.SetLanguageValuesToEntity<ReferenceBookOfControlProgramProcessingType>(destination
        , nameof(ReferenceBookOfControlProgramProcessingType.Name), new LanguageValuesModel(source.Name, null));

  }
}
