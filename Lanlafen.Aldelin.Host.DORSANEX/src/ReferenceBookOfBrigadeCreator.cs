/*
 * Fills brigade reference-book records: Name, the Brigadier user reference and the Employees user
 * set. Other field names are left alone here.
 */
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReferenceBookOfBrigadeCreator : ReferenceBookCreator<ReferenceBookOfBrigade>
    {
        public ReferenceBookOfBrigadeCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
        {
        }

        protected override void FillField(ReferenceBookOfBrigade referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
        {
            switch (model.Name)
            {
                case nameof(ReferenceBookOfBrigade.Name):
                    // New records set Name inside
                    // LocalizationManager.ExecuteForSupportedLanguages, while updates assign it
                    // directly.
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
                case nameof(ReferenceBookOfBrigade.Brigadier):
                    // An empty or zero id yields null, which removes the brigadier.
                    referenceBookEntity.Brigadier = GetEntityValue<DorsanexUser>(model.FieldTypeModel);
                    break;
                case nameof(ReferenceBookOfBrigade.Employees):
                    // Users are resolved before Clear, so a failed lookup throws while the current
                    // Employees set is still intact. After that, the set is fully replaced.
                    var entities = GetEntitySetValues<DorsanexUser>(model.FieldTypeModel);
                    referenceBookEntity.Employees.Clear();
                    referenceBookEntity.Employees.AddRange(entities);
                    break;
            }
        }

    }
}
