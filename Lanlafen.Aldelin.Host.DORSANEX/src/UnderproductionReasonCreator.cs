/*
 * Fills an ordered underproduction-reason entity. The base ordered creator handles each field
 * first; then Name is set per supported language for new entities or directly on update, and Color
 * is copied as text.
 */
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class UnderproductionReasonCreator : OrderedReferenceBookCreator<UnderproductionReason>
    {
        protected override void FillField(UnderproductionReason referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
        {
            base.FillField(referenceBookEntity, model, isEntityNewCreated);

            switch (model.Name)
            {
                case nameof(UnderproductionReason.Name):
                    if (isEntityNewCreated)
                        LocalizationManager.ExecuteForSupportedLanguages(() => referenceBookEntity.Name = model.Value.ToString());
                    else
                        referenceBookEntity.Name = model.Value.ToString();
                    break;
                // A null Value throws NullReferenceException here, whereas the overtime creator
                // stores null for a non-string Color.
                case nameof(UnderproductionReason.Color):
                    referenceBookEntity.Color = model.Value.ToString();
                    break;
            }
        }

        public UnderproductionReasonCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
        {
        }
    }
}
