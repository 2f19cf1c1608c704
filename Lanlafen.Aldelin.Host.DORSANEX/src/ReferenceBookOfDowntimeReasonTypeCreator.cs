/*
 * Sets a downtime-reason type's Name from a record field, per supported language on a new entity
 * and directly on update. Other field names are ignored, and a null Value throws on ToString.
 */
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReferenceBookOfDowntimeReasonTypeCreator : ReferenceBookCreator<ReferenceBookOfDowntimeReasonType>
    {
        protected override void FillField(ReferenceBookOfDowntimeReasonType referenceBookEntity, ReferenceBookRecordFieldModel referenceBookRecordFieldModel, bool isEntityNewCreated = false)
        {
            // Only Name is matched, with an exact, case-sensitive comparison.
            if (referenceBookRecordFieldModel.Name == nameof(ReferenceBookOfDowntimeReasonType.Name))
            {
                if (isEntityNewCreated)
                    LocalizationManager.ExecuteForSupportedLanguages(() => referenceBookEntity.Name = referenceBookRecordFieldModel.Value.ToString());
                else
                    referenceBookEntity.Name = referenceBookRecordFieldModel.Value.ToString();
            }
        }

        public ReferenceBookOfDowntimeReasonTypeCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService) { }
    }
}
