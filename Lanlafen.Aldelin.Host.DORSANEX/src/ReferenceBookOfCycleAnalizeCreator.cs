/*
 * Fills cycle-analysis reference-book fields from generic field models. Only the Name field is
 * handled, and every other field name is ignored.
 */
using DORSANEX.Core.Localization;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ReferenceBookOfCycleAnalizeCreator : ReferenceBookCreator<ReferenceBookOfCycleAnalize>
{
	public ReferenceBookOfCycleAnalizeCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
	{ }

	protected override void FillField(ReferenceBookOfCycleAnalize referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
	{
		if (model.Name == nameof(ReferenceBookOfCycleAnalize.Name))
		{
			// A newly created entity gets the value written once per supported language. An
			// existing entity changes only in the current language context.
			if (isEntityNewCreated)
			{
				LocalizationManager.ExecuteForSupportedLanguages(() =>
				{
					referenceBookEntity.Name = model.Value.ToString();
				});
			}
			else
			{
				referenceBookEntity.Name = model.Value.ToString();
			}
		}
	}
}
