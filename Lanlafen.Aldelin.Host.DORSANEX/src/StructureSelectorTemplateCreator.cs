/*
 * Copies one field of an incoming reference-book record onto a StructureSelectorTemplate, chosen
 * by the field's Name. Plain values are assigned directly. For the two relation fields, the value
 * is read as a JSON array of ids, the matching entities are loaded through the current session,
 * and the collection is replaced with them. Field names that match no case are ignored.
 */
using DORSANEX.Core.Localization;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class StructureSelectorTemplateCreator : ReferenceBookCreator<StructureSelectorTemplate>
    {
        protected override void FillField(StructureSelectorTemplate structureSelectorTemplate, ReferenceBookRecordFieldModel referenceBookRecordFieldModel, bool isEntityNewCreated = false)
        {
            switch (referenceBookRecordFieldModel.Name)
            {
                case nameof(StructureSelectorTemplate.Name):
                    // For a newly created entity the assignment runs through
                    // LocalizationManager.ExecuteForSupportedLanguages; for an existing entity it
                    // runs once directly. ToString on a null Value throws NullReferenceException.
                    if (isEntityNewCreated)
                        LocalizationManager.ExecuteForSupportedLanguages(() => structureSelectorTemplate.Name = referenceBookRecordFieldModel.Value.ToString());
                    else
                        structureSelectorTemplate.Name = referenceBookRecordFieldModel.Value.ToString();
                    break;
                case nameof(StructureSelectorTemplate.IsSystem):
                    // A null value becomes false; a non-bool value makes the cast throw
                    // InvalidCastException.
                    structureSelectorTemplate.IsSystem = referenceBookRecordFieldModel.Value != null && (bool)referenceBookRecordFieldModel.Value;
                    break;
                case nameof(StructureSelectorTemplate.Departments):
                    {
                        // Value must be a JArray of numbers; any other type makes the cast throw
                        // InvalidCastException.
                        var ids = ((JArray)(referenceBookRecordFieldModel.Value)).ToObject<long[]>().ToList();
                        // Only existing departments are returned, so unknown ids are dropped
                        // without error.
                        var departments = Session.Current.Query.All<DORSANEXDepartment>().Where(d => ids.Contains(d.Id));
                        // Clear followed by AddRange replaces the collection rather than merging,
                        // so an empty array removes all departments.
                        structureSelectorTemplate.Departments.Clear();
                        structureSelectorTemplate.Departments.AddRange(departments);
                    }

                    break;
                case nameof(StructureSelectorTemplate.Equipments):
                    {
                        var ids = ((JArray)(referenceBookRecordFieldModel.Value)).ToObject<long[]>().ToList();
                        // This mirrors the Departments case for Equipment: unknown ids are dropped
                        // and the existing list is replaced.
                        var equipments = Session.Current.Query.All<Equipment>().Where(d => ids.Contains(d.Id));
                        structureSelectorTemplate.Equipments.Clear();
                        structureSelectorTemplate.Equipments.AddRange(equipments);
                    }
                    break;
            }
        }

        /// <summary>
        /// The extra-fields service is only passed on to the ReferenceBookCreator base.
        /// </summary>
        public StructureSelectorTemplateCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
        {
        }
    }
}
