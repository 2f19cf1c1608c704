/*
 * Builds and updates control-program reference-book entities from record field lists. Creation
 * validates the list, fills every field with the new-entity flag set, and then builds one
 * VersionOfControlProgram from the filled entity. Field filling sets text fields directly or per
 * supported language and resolves Department, ProgramType and ProcessingType from the field's
 * FieldTypeModel. It also replaces the Versions set and parses Channel as an integer.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.DependencyInjection;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReferenceBookOfControlProgramsCreator : ReferenceBookCreator<ReferenceBookOfControlPrograms>
    {
        public override ReferenceBookBase CreateReferenceBookEntity(List<ReferenceBookRecordFieldModel> fields)
        {
            FieldValidation(fields);

            ReferenceBookOfControlPrograms result = new ReferenceBookOfControlPrograms();
            FillFields(result, fields, true);
            // The version's reference is dropped here. Because it is built after FillFields, the
            // Clear in the Versions case has already run before the version exists.
            _ = new VersionOfControlProgram(result);

            return result;
        }

        protected override void FillField(ReferenceBookOfControlPrograms referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
        {
            switch (model.Name)
            {
                case nameof(ReferenceBookOfControlPrograms.Category):
                    if (isEntityNewCreated)
                        LocalizationManager.ExecuteForSupportedLanguages(() => referenceBookEntity.Category = model.Value?.ToString());
                    else
                        referenceBookEntity.Category = model.Value?.ToString();
                    break;
                case nameof(ReferenceBookOfControlPrograms.Comment):
                    // On update a null Value leaves the existing Comment unchanged, whereas
                    // Category above is set to null.
                    if (isEntityNewCreated)
                        LocalizationManager.ExecuteForSupportedLanguages(() => referenceBookEntity.Comment = model.Value?.ToString());
                    else if (model.Value != null)
                        referenceBookEntity.Comment = model.Value.ToString();
                    break;
                case nameof(ReferenceBookOfControlPrograms.Name):
                    // Name is not localized, and a null Value stores null.
                    referenceBookEntity.Name = model.Value?.ToString();
                    break;
                case nameof(ReferenceBookOfControlPrograms.Department):
                    referenceBookEntity.Department = GetEntityValue<DORSANEXDepartment>(model.FieldTypeModel);
                    break;
                case nameof(ReferenceBookOfControlPrograms.ProgramType):
                    referenceBookEntity.ProgramType = GetEntityValue<ReferenceBookOfControlProgramType>(model.FieldTypeModel);
                    break;
                case nameof(ReferenceBookOfControlPrograms.ProcessingType):
                    referenceBookEntity.ProcessingType = GetEntityValue<ReferenceBookOfControlProgramProcessingType>(model.FieldTypeModel);
                    break;
                // The set is replaced wholesale, so an empty result leaves Versions empty.
                case nameof(ReferenceBookOfControlPrograms.Versions):
                    VersionOfControlProgram[] allVersions = GetEntitySetValues<VersionOfControlProgram>(model.FieldTypeModel);
                    referenceBookEntity.Versions.Clear();
                    referenceBookEntity.Versions.AddRange(allVersions);
                    break;
                case nameof(ReferenceBookOfControlPrograms.Channel):
                    // Examples: null or "  " clears Channel, and "12" stores 12. Text such as
                    // "abc" leaves the current Channel untouched, because the failed parse assigns
                    // nothing.
                    if (model.Value == null)
                        referenceBookEntity.Channel = null;
                    else if (string.IsNullOrWhiteSpace(model.Value.ToString()))
                        referenceBookEntity.Channel = null;
                    else
                    {
                        if (int.TryParse(model.Value.ToString(), out int channel))
                            referenceBookEntity.Channel = channel;
                    }
                    break;
            }
        }

        public ReferenceBookOfControlProgramsCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService) { }
    }
}
