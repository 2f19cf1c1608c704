/*
 * Copies one incoming field value onto a control-program tag entity, chosen by the field name. For
 * a new entity, Description is assigned through LocalizationManager.ExecuteForSupportedLanguages,
 * while an update assigns it once directly.
 */
using System;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReferenceBookOfControlProgramTagCreator : ReferenceBookCreator<ReferenceBookOfControlProgramTag>
    {
        protected override void FillField(ReferenceBookOfControlProgramTag referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
        {
            if (model.Name == nameof(ReferenceBookOfControlProgramTag.Description))
            {
                if (isEntityNewCreated)
                {
                    // The lambda captures the entity and the model, so each run of it writes the
                    // same text.
                    LocalizationManager.ExecuteForSupportedLanguages(() => referenceBookEntity.Description = model.Value?.ToString());
                }
                else
                {
                    referenceBookEntity.Description = model.Value?.ToString();
                }
            }

            // Field names that match no case are ignored here.
            switch (model.Name)
            {
                case nameof(ReferenceBookOfControlProgramTag.Description):
                    if (isEntityNewCreated)
                        LocalizationManager.ExecuteForSupportedLanguages(() => referenceBookEntity.Description = model.Value?.ToString());
                    else
                        referenceBookEntity.Description = model.Value?.ToString();
                    break;
                case nameof(ReferenceBookOfControlProgramTag.Code):
                    // Unlike Description, a null Value throws NullReferenceException on ToString.
                    referenceBookEntity.Code = model.Value.ToString();
                    break;
                // A null Value throws on ToString before the parse. Numeric text such as "7" is
                // accepted by Enum.TryParse even when no named member has that value.
                case nameof(ReferenceBookOfControlProgramTag.Behaviour):
                    // Parsing ignores case, and any unknown or empty text falls back to None.
                    referenceBookEntity.Behaviour = Enum.TryParse(model.Value.ToString(), true, out MetatagBehaviour value)
                        ? value
                        : MetatagBehaviour.None;
                    break;

            }
        }

        public ReferenceBookOfControlProgramTagCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService) { }
    }
}
