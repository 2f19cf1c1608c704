/*
 * Sets a control-program type's Name from a record field, per supported language for a new entity
 * and directly on update; any other field name is ignored.
 */
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReferenceBookOfControlProgramTypeCreator : ReferenceBookCreator<ReferenceBookOfControlProgramType>
    {
        protected override void FillField(ReferenceBookOfControlProgramType referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
        {
            // A null Value throws NullReferenceException in either branch.
            if(model.Name == nameof(ReferenceBookOfControlProgramType.Name))
            {
                if (isEntityNewCreated)
                    LocalizationManager.ExecuteForSupportedLanguages(() => referenceBookEntity.Name = model.Value.ToString());
                else
                    referenceBookEntity.Name = model.Value.ToString();
            }
        }

        public ReferenceBookOfControlProgramTypeCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService) { }
    }
}
