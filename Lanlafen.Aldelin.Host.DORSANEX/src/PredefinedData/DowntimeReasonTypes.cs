/*
 * Maps every listed downtime reason enum value to a fixed Guid and a two-language display name.
 * GetModel is the lookup path: it scans the read-only list for the entry whose Type matches.
 * Lookup goes by enum value only, never by display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DORSANEX.Core;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{
    /// <summary>
    /// Ties an enum value, a stable Guid and a localized name together for one downtime reason.
    /// </summary>
    internal class DowntimeReasonTypeModel
    {
        internal DowntimeReasonTypes Type { get; set; }
        internal Guid InnerGuid { get; set; }
        internal LanguageValuesModel Name { get; set; }
    }

    internal static class PredefinedDowntimeReasonTypes
    {
        /// <summary>
        /// Linear search in list order that returns the first match, or null when no entry has that
        /// Type. With a duplicated Type, the later entry can never be returned. Example: passing
        /// DowntimeReasonTypes.Maintenance returns the entry whose English name is "Repairs",
        /// because matching uses Type, not the text.
        /// </summary>
        internal static DowntimeReasonTypeModel GetModel(DowntimeReasonTypes type)
            => PredefinedModels.FirstOrDefault(model => model.Type == type);

        /// <summary>
        /// Nine entries, one per enum value listed. A new enum member needs an entry here, or
        /// GetModel returns null for it. The list is fixed at class initialization, before any
        /// GetModel call can run.
        /// </summary>
        internal static IReadOnlyList<DowntimeReasonTypeModel> PredefinedModels { get; } = new List<DowntimeReasonTypeModel>()
        {
            new DowntimeReasonTypeModel()
            {
                // Type is the lookup key for GetModel; the Guid is the fixed identifier stored
                // with it.
                Type = DowntimeReasonTypes.Fault,
                InnerGuid = new Guid("A9B1183E-7AF4-4A67-901B-EBBC3334CAF2"),
                Name = new LanguageValuesModel("Неисправность", "Malfunction")
            },
            new DowntimeReasonTypeModel()
            {
                Type = DowntimeReasonTypes.Technology,
                InnerGuid = new Guid("1E6B89EA-6F2C-4731-AFF7-19CAB3F1E41D"),
                Name = new LanguageValuesModel("Технология", "Technology")
            },
            new DowntimeReasonTypeModel()
            {
                Type = DowntimeReasonTypes.Service,
                InnerGuid = new Guid("18860481-78A0-46F8-8754-FE0BE06B4FCE"),
                Name = new LanguageValuesModel("Обслуживание", "Service")
            },
            new DowntimeReasonTypeModel()
            {
                Type = DowntimeReasonTypes.Maintenance,
                InnerGuid = new Guid("F1C833A2-65A9-4282-8568-82905753361A"),
                Name = new LanguageValuesModel("Ремонт", "Repairs")
            },
            new DowntimeReasonTypeModel()
            {
                Type = DowntimeReasonTypes.Scheduling,
                InnerGuid = new Guid("D7AC980C-CCFE-448C-867C-DCFDC0B52D5E"),
                Name = new LanguageValuesModel("Планирование", "Planning")
            },
            new DowntimeReasonTypeModel()
            {
                Type = DowntimeReasonTypes.Break,
                InnerGuid = new Guid("E5B61E0E-C04D-433D-9A3F-A483250D1F57"),
                Name = new LanguageValuesModel("Перерыв", "Break")
            },
            new DowntimeReasonTypeModel()
            {
                Type = DowntimeReasonTypes.Logistic,
                InnerGuid = new Guid("CF0ED875-8035-4464-939D-AE839BCA3862"),
                Name = new LanguageValuesModel("Логистика", "Logistics")
            },
            new DowntimeReasonTypeModel()
            {
                Type = DowntimeReasonTypes.Adjustment,
                InnerGuid = new Guid("77D5D271-B783-4F0A-ABB4-429DAE7C4CEF"),
                Name = new LanguageValuesModel("Наладка", "Adjustment")
            },
            new DowntimeReasonTypeModel()
            {
                Type = DowntimeReasonTypes.ShortDowntime,
                InnerGuid = new Guid("FA3713C5-2A62-4506-9E3D-9DE77DD0D1AA"),
                Name = new LanguageValuesModel("Короткий простой", "Short downtime")
            }
        };
    }
}
