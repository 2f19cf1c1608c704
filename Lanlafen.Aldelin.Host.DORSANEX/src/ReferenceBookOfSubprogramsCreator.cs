/*
 * Builds and updates subprogram reference-book entities. Creation rejects a null list, validates
 * it, fills every field with the new-entity flag, and then builds one SubprogramVersion from the
 * filled entity. Field filling localizes Category and Comment only for new entities, copies Name
 * as plain text, and resolves ProgramType and ProcessingType from each field's FieldTypeModel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.DependencyInjection;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReferenceBookOfSubprogramsCreator : ReferenceBookCreator<ReferenceBookOfSubprograms>
    {
        public ReferenceBookOfSubprogramsCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService) { }

        public override ReferenceBookBase CreateReferenceBookEntity(List<ReferenceBookRecordFieldModel> fields)
        {
            // The null check runs before FieldValidation, so a null list fails with
            // ArgumentNullException naming "fields".
            if (fields == null) {
                throw new System.ArgumentNullException("fields");
            }

            FieldValidation(fields);

            ReferenceBookOfSubprograms result = new ReferenceBookOfSubprograms();
            FillFields(result, fields, true);
            // The version is created after the fields are set, so it is built from an entity that
            // already has its Name and types. Its reference is dropped here.
            _ = new SubprogramVersion(result);

            return result;
        }

        protected override void FillField(ReferenceBookOfSubprograms referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
        {
            switch (model.Name)
            {
                case nameof(ReferenceBookOfSubprograms.Category):
                    if (isEntityNewCreated)
                        LocalizationManager.ExecuteForSupportedLanguages(() => referenceBookEntity.Category = model.Value?.ToString());
                    else
                        referenceBookEntity.Category = model.Value?.ToString();
                    break;
                // On update a null Value keeps the stored Comment, whereas a null Category is
                // written as null.
                case nameof(ReferenceBookOfSubprograms.Comment):
                    if (isEntityNewCreated)
                        LocalizationManager.ExecuteForSupportedLanguages(() => referenceBookEntity.Comment = model.Value?.ToString());
                    else if (model.Value != null)
                        referenceBookEntity.Comment = model.Value.ToString();
                    break;
                case nameof(ReferenceBookOfSubprograms.Name):
                    referenceBookEntity.Name = model.Value?.ToString();
                    break;
                case nameof(ReferenceBookOfSubprograms.ProgramType):
                    referenceBookEntity.ProgramType = GetEntityValue<ReferenceBookOfControlProgramType>(model.FieldTypeModel);
                    break;
                case nameof(ReferenceBookOfSubprograms.ProcessingType):
                    referenceBookEntity.ProcessingType = GetEntityValue<ReferenceBookOfControlProgramProcessingType>(model.FieldTypeModel);
                    break;
            }
        }
    }
}
