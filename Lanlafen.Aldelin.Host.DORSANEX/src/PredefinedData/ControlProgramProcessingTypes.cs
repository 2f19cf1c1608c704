/*
 * Defines the fixed set of processing types a control program can have. Each entry pairs a
 * hard-coded Guid with a two-language name. The first list entry doubles as the default, so the
 * list order carries meaning.
 */
using System;
using System.Collections.Generic;

using DORSANEX.Core;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{
    /// <summary>
    /// One processing type: a stable Guid plus its localized name.
    /// </summary>
    internal class ControlProgramProcessingTypeModel
    {
        internal Guid InnerGuid { get; set; }
        internal LanguageValuesModel Name { get; set; }
    }

    internal static class PredefinedControlProgramProcessingTypes
    {
        /// <summary>
        /// Built once when the class is first used and exposed read-only. Position 0 must stay the
        /// "Undefined" entry, because both default properties read index 0; inserting a new type at
        /// the front would silently change the default.
        /// </summary>
        internal static IReadOnlyList<ControlProgramProcessingTypeModel> PredefinedModels { get; } = new List<ControlProgramProcessingTypeModel>()
                {
                    new ControlProgramProcessingTypeModel
                    {
                        // Guids are fixed literals, so an entry keeps the same identifier on every
                        // run; changing one makes it a different type for anything that matched
                        // the old value.
                        InnerGuid = new Guid("6C04EFF9-C721-4764-BC02-6E1576E9398E"),
                        Name = new LanguageValuesModel("Не определено", "Undefined")
                    },
                    new ControlProgramProcessingTypeModel
                    {
                        InnerGuid = new Guid("7981D319-7E17-48F4-A5E8-E878C8CDED36"),
                        Name = new LanguageValuesModel("Фрезерная", "Milling")
                    },
                    new ControlProgramProcessingTypeModel
                    {
                        InnerGuid = new Guid("4D852069-88E2-4D5F-A1D1-63F96DE76555"),
                        Name = new LanguageValuesModel("Токарная", "Turning")
                    },
                    new ControlProgramProcessingTypeModel
                    {
                        InnerGuid = new Guid("17900730-F08E-4E29-B907-457AF48CD400"),
                        Name = new LanguageValuesModel("Листогибочная", "Sheet bending")
                    },
                    new ControlProgramProcessingTypeModel
                    {
                        InnerGuid = new Guid("5D93064C-823E-4729-B08F-513150B75A74"),
                        Name = new LanguageValuesModel("Резка", "Cutting")
                    },
                    new ControlProgramProcessingTypeModel
                    {
                        InnerGuid = new Guid("E54722B1-DCBF-46D4-8C37-2032DB092438"),
                        Name = new LanguageValuesModel("Сверление", "Drilling")
                    },
                };

        /// <summary>
        /// Returns the shared list instance itself, not a copy.
        /// </summary>
        internal static ControlProgramProcessingTypeModel DefaultProcessingType => PredefinedModels[0];
        /// <summary>
        /// Expression-bodied, so CurrentValue is read again on each access rather than captured
        /// once at start-up.
        /// </summary>
        internal static string DefaultProcessingTypeName => PredefinedModels[0].Name.CurrentValue;
    }
}
