/*
 * Creates or fills cycle-analysis entities from imported cycle-type XML. The XML name serves both
 * as the lookup name and as the stored value.
 */
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class CycleTypeFactory : BaseObjectFactory<ReferenceBookOfCycleAnalize, CycleTypeXml, XmlTaskResultCycleType>
{
	public CycleTypeFactory(IXmlTaskMapper mapper, IExtraFieldsService extraFieldsService)
		: base(mapper, extraFieldsService)
	{
	}

	protected override string GetName(CycleTypeXml xml) => xml.Name;

	/// <summary>
	/// Assigns Name directly, then stores the same single name through language values built from
	/// it.
	/// </summary>
	protected override void InnerFill(ReferenceBookOfCycleAnalize entity, CycleTypeXml xml)
	{
		entity.Name = xml.Name;
		InitializationHelper.SetLanguageValuesToEntity(entity, nameof(entity.Name),
				new LanguageValuesModel(xml.Name));
	}
}
