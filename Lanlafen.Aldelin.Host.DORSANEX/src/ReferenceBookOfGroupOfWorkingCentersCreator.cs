/*
 * Fills a working-centre group entity from record fields. Name is written per supported language
 * when the entity is new and directly on update. WorkCentres is rebuilt from the Equipment
 * entities named in the field's FieldTypeModel.
 */
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReferenceBookOfGroupOfWorkingCentersCreator : ReferenceBookCreator<ReferenceBookOfGroupOfWorkingCenters>
    {
        protected override void FillField(ReferenceBookOfGroupOfWorkingCenters referenceBookEntity, ReferenceBookRecordFieldModel referenceBookRecordFieldModel, bool isEntityNewCreated = false)
        {
            switch (referenceBookRecordFieldModel.Name)
            {
                case nameof(ReferenceBookOfGroupOfWorkingCenters.Name):
                    if (isEntityNewCreated)
                        LocalizationManager.ExecuteForSupportedLanguages(() => referenceBookEntity.Name = referenceBookRecordFieldModel.Value.ToString());
                    else
                        referenceBookEntity.Name = referenceBookRecordFieldModel.Value.ToString();
                    break;
                // Clear followed by AddRange makes the collection equal to the resolved array, so
                // earlier members that are not listed are dropped. An empty array leaves the group
                // with no work centres.
                case nameof(ReferenceBookOfGroupOfWorkingCenters.WorkCentres):
                    Equipment[] allEquipments = GetEntitySetValues<Equipment>(referenceBookRecordFieldModel.FieldTypeModel);
                    referenceBookEntity.WorkCentres.Clear();
                    referenceBookEntity.WorkCentres.AddRange(allEquipments);
                    break;
            }

        }

        public ReferenceBookOfGroupOfWorkingCentersCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService) { }
    }
}
