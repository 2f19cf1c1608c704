/*
 * Sets a product type's Name from a record field, per supported language for a new entity and
 * directly on update, and ignores every other field name. A null Value throws on ToString.
 */
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReferenceBookOfProductTypeCreator : ReferenceBookCreator<ReferenceBookOfProductType>
    {
        protected override void FillField(ReferenceBookOfProductType referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
        {
            if (model.Name == nameof(ReferenceBookOfProductType.Name))
            {
                if (isEntityNewCreated)
                    LocalizationManager.ExecuteForSupportedLanguages(() => referenceBookEntity.Name = model.Value.ToString());
                else
                    referenceBookEntity.Name = model.Value.ToString();
            }
        }
        public ReferenceBookOfProductTypeCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService) { }
    }
}
