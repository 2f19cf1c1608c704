/*
 * Sets a position's Name from a record field, running the assignment under
 * LocalizationManager.ExecuteForSupportedLanguages for a new entity and once directly on update.
 */
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReferenceBookOfPositionsCreator : ReferenceBookCreator<ReferenceBookOfPositions>
    {
        protected override void FillField(ReferenceBookOfPositions referenceBookEntity, ReferenceBookRecordFieldModel referenceBookRecordFieldModel, bool isEntityNewCreated = false)
        {
            // Other field names fall through untouched, and a null Value throws
            // NullReferenceException on ToString.
            if (referenceBookRecordFieldModel.Name == nameof(ReferenceBookOfPositions.Name))
            {
                if (isEntityNewCreated)
                    LocalizationManager.ExecuteForSupportedLanguages(() => referenceBookEntity.Name = referenceBookRecordFieldModel.Value.ToString());
                else
                    referenceBookEntity.Name = referenceBookRecordFieldModel.Value.ToString();
            }
        }

        public ReferenceBookOfPositionsCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService) { }
    }
}
