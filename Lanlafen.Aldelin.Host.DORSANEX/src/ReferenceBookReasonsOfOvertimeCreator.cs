/*
 * Fills an ordered overtime-reason entity. The base ordered creator runs first; then Code and
 * Color are taken as strings, Name is localized for new entities, and IsAdditionalTime is parsed
 * leniently.
 */
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReferenceBookReasonsOfOvertimeCreator : OrderedReferenceBookCreator<ReferenceBookReasonsOfOvertime>
    {
        protected override void FillField(ReferenceBookReasonsOfOvertime referenceBookEntity, ReferenceBookRecordFieldModel referenceBookRecordFieldModel, bool isEntityNewCreated = false)
        {
            base.FillField(referenceBookEntity, referenceBookRecordFieldModel, isEntityNewCreated);
            switch (referenceBookRecordFieldModel.Name)
            {
                // The as cast stores null when Value is not a string, such as a boxed number,
                // instead of converting it.
                case nameof(ReferenceBookReasonsOfOvertime.Code):
                    referenceBookEntity.Code = referenceBookRecordFieldModel.Value as string;
                    break;
                // Unlike Code and Color, a null Value throws here on ToString.
                case nameof(ReferenceBookReasonsOfOvertime.Name):
                    if (isEntityNewCreated)
                        LocalizationManager.ExecuteForSupportedLanguages(() => referenceBookEntity.Name = referenceBookRecordFieldModel.Value.ToString());
                    else
                        referenceBookEntity.Name = referenceBookRecordFieldModel.Value.ToString();
                    break;
                case nameof(ReferenceBookReasonsOfOvertime.Color):
                    referenceBookEntity.Color = referenceBookRecordFieldModel.Value as string;
                    break;
                case nameof(ReferenceBookReasonsOfOvertime.IsAdditionalTime):
                    // bool.TryParse ignores case and surrounding whitespace, so " TRUE " gives
                    // true. Null, "1" and "yes" all fall back to false.
                    if (referenceBookRecordFieldModel.Value != null && bool.TryParse(referenceBookRecordFieldModel.Value.ToString(), out var newValue))
                        referenceBookEntity.IsAdditionalTime = newValue;
                    else
                        referenceBookEntity.IsAdditionalTime = false;
                    break;
            }
        }

        public ReferenceBookReasonsOfOvertimeCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService) { }
    }
}
