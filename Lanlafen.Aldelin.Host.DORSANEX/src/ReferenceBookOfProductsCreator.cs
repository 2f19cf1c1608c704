/*
 * Builds and updates product reference-book entities from record field lists. Creation validates
 * the list, builds one ProductVersion from a fresh entity, and only then fills the fields with the
 * new-entity flag. Field filling localizes Category and Comment on new entities and copies Code
 * and Name as plain text. It also resolves Type and Department from the field's FieldTypeModel and
 * replaces the Versions set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReferenceBookOfProductsCreator : ReferenceBookCreator<ReferenceBookOfProducts>
    {
        public override ReferenceBookBase CreateReferenceBookEntity(List<ReferenceBookRecordFieldModel> fields)
        {
            FieldValidation(fields);

            ReferenceBookOfProducts result = new ReferenceBookOfProducts();
            // Unlike the control-program and subprogram creators, this version is built before
            // FillFields, and its reference is dropped. A Versions field in the input therefore
            // runs its Clear after this version already exists.
            _ = new ProductVersion(result);
            FillFields(result, fields, true);

            return result;
        }

        protected override void FillField(ReferenceBookOfProducts referenceBookEntity, ReferenceBookRecordFieldModel referenceBookRecordFieldModel, bool isEntityNewCreated = false)
        {
            switch (referenceBookRecordFieldModel.Name)
            {
                case nameof(ReferenceBookOfProducts.Category):
                    if (isEntityNewCreated)
                        LocalizationManager.ExecuteForSupportedLanguages(() => referenceBookEntity.Category = referenceBookRecordFieldModel.Value?.ToString());
                    else
                        referenceBookEntity.Category = referenceBookRecordFieldModel.Value?.ToString();
                    break;
                // On update a null Value keeps the current Comment, whereas Category becomes null.
                case nameof(ReferenceBookOfProducts.Comment):
                    if (isEntityNewCreated)
                        LocalizationManager.ExecuteForSupportedLanguages(() => referenceBookEntity.Comment = referenceBookRecordFieldModel.Value?.ToString());
                    else if (referenceBookRecordFieldModel.Value != null)
                        referenceBookEntity.Comment = referenceBookRecordFieldModel.Value?.ToString();

                    break;
                // Code and Name are plain text, not localized, and a null Value throws on
                // ToString.
                case nameof(ReferenceBookOfProducts.Code):
                    referenceBookEntity.Code = referenceBookRecordFieldModel.Value.ToString();
                    break;
                case nameof(ReferenceBookOfProducts.Name):
                    referenceBookEntity.Name = referenceBookRecordFieldModel.Value.ToString();
                    break;
                case nameof(ReferenceBookOfProducts.Type):
                    referenceBookEntity.Type = GetEntityValue<ReferenceBookOfProductType>(referenceBookRecordFieldModel.FieldTypeModel);
                    break;
                case nameof(ReferenceBookOfProducts.Department):
                    referenceBookEntity.Department = GetEntityValue<DORSANEXDepartment>(referenceBookRecordFieldModel.FieldTypeModel);
                    break;
                // After Clear and AddRange the set holds exactly the resolved versions. On
                // creation the final set is therefore just the listed versions, even though a
                // ProductVersion was built first.
                case nameof(ReferenceBookOfProducts.Versions):
                    ProductVersion[] allVersions = GetEntitySetValues<ProductVersion>(referenceBookRecordFieldModel.FieldTypeModel);
                    referenceBookEntity.Versions.Clear();
                    referenceBookEntity.Versions.AddRange(allVersions);
                    break;
            }
        }

        public ReferenceBookOfProductsCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService) { }
    }
}
