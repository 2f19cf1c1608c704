/*
 * Defines the two fixed control program types, Production and warm-up, each with a hard-coded Guid
 * and a two-language name. Both are exposed individually and together in a read-only list, and
 * Production serves as the default.
 */
using System;
using System.Collections.Generic;

using DORSANEX.Core;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{
    internal class ControlProgramTypeModel
    {
        internal Guid InnerGuid { get; set; }
        internal LanguageValuesModel Name { get; set; }
    }

    internal static class PredefinedControlProgramTypes
    {
        /// <summary>
        /// Static initializers run in textual order, so Production and WarmUp must stay above
        /// PredefinedModels; moved below it, the list would hold nulls.
        /// </summary>
        internal static ControlProgramTypeModel Production { get; } = new ControlProgramTypeModel()
        {
            InnerGuid = new Guid("F21306EE-2581-4FCC-A72A-F82B407A8F90"),
            Name = new LanguageValuesModel("Производство", "Production")
        };

        internal static ControlProgramTypeModel WarmUp { get; } = new ControlProgramTypeModel()
        {
            InnerGuid = new Guid("C82799B1-73ED-408C-BAFB-EBE016AB7FFF"),
            Name = new LanguageValuesModel("Прогрев", "Warming up")
        };

        internal static IReadOnlyList<ControlProgramTypeModel> PredefinedModels { get; } = new List<ControlProgramTypeModel>()
                {
                    Production,
                    WarmUp
                };

        /// <summary>
        /// Points at the named property, so the default does not depend on list position.
        /// </summary>
        internal static ControlProgramTypeModel DefaultProgramType => Production;
        /// <summary>
        /// Re-evaluated on each read, not cached.
        /// </summary>
        internal static string DefaultProgramTypeName => Production.Name.CurrentValue;
    }
}
