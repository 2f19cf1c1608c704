/*
 * Fills processing-type reference-book records, of which this switch handles only Name. Any other
 * field name is ignored here, and extra fields were already offered to the extra-fields service by
 * the base class.
 */
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReferenceBookOfControlProgramProcessingTypeCreator : ReferenceBookCreator<ReferenceBookOfControlProgramProcessingType>
    {
        protected override void FillField(ReferenceBookOfControlProgramProcessingType referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
        {
            switch (model.Name)
            {
                case nameof(ReferenceBookOfControlProgramProcessingType.Name):
                    // On creation, the Name assignment runs inside
                    // LocalizationManager.ExecuteForSupportedLanguages. On update, it is written
                    // directly without that wrapper.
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

                    break;
            }
        }

        public ReferenceBookOfControlProgramProcessingTypeCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
        {
        }
    }
}
