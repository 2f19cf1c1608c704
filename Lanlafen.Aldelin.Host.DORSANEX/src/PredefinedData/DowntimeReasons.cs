/*
 * Defines the shape of a built-in downtime reason and one static, read-only catalogue of 27 such
 * reasons, built when PredefinedDowntimeReasons is first used. Each entry pairs a two-language
 * name with a category, a colour, a reason type looked up from PredefinedDowntimeReasonTypes
 * during that build, and, for nine entries, a SystemDefinedReasonOfDowntime tag. The list is
 * exposed as IReadOnlyList, so callers cannot add or remove entries. The entries themselves keep
 * their setters, though, and every reader sees the same static objects, so changing a property on
 * one entry changes it for all readers.
 */
using System.Collections.Generic;

using DORSANEX.Core;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{
    /// <summary>
    /// Seed definition of a downtime reason; Color is a hex string and DowntimeReasonType links to
    /// a shared type entry.
    /// </summary>
    internal class DowntimeReasonModel
    {
        /// <summary>
        /// Unlike the processing and program type catalogues, these entries have no GUID, so the
        /// name is the only text that tells them apart; all 27 names in the list are distinct in
        /// both languages. Keep them distinct when adding entries, or two reasons become
        /// indistinguishable by name. The first string is the Russian text and the second is the
        /// English text, as in the other catalogues, where CurrentValue later selects one of them
        /// for the active language.
        /// </summary>
        internal LanguageValuesModel Name { get; set; }
        /// <summary>
        /// Category is set per reason and does not follow from the reason type. For example, the
        /// Break type holds Dinner as Scheduled but Break and Break between shifts as Unscheduled,
        /// and the Maintenance type holds Scheduled preventive maintenance as Scheduled but Repairs
        /// as Unscheduled. Across the list, 8 entries are Scheduled, 16 are Unscheduled and 3 are
        /// Undefined, for 27 in total, so any per-category grouping has to read this property
        /// rather than the type.
        /// </summary>
        internal DowntimeCategory Category { get; set; }
        /// <summary>
        /// Colours are plain strings and nothing here parses or checks them. Their casing is mixed:
        /// the first entry is lower-case and the rest are upper-case, so compare them without
        /// regard to case. Within this list each colour is unique, but
        /// PredefinedExceedingTimeReasons reuses two of them, the colours of Change parts and Part
        /// quality control, so colour alone does not tell a downtime reason from an exceeding-time
        /// reason.
        /// </summary>
        internal string Color { get; set; }
        /// <summary>
        /// The type is resolved once, while the list is built, by passing a DowntimeReasonTypes
        /// value to GetModel, and the entry stores that returned object rather than the enum value.
        /// Several reasons point at one type: Technology is used by Change parts, Part quality
        /// control, Lack of CP and Errors in CP; Adjustment is used by Waiting for setup, Setting
        /// up another machine, Setup and Short setup; Service is used by Cleaning, Maintenance and
        /// Innovation. Changing a type entry in PredefinedDowntimeReasonTypes therefore affects
        /// every reason that looked it up.
        /// </summary>
        internal DowntimeReasonTypeModel DowntimeReasonType { get; set; }
        /// <summary>
        /// Nullable: only reasons the system itself assigns carry a value, and the rest leave it
        /// null.
        /// </summary>
        internal SystemDefinedReasonOfDowntime? SystemDefinedDowntimeReason { get; set; }
    }

    /// <summary>
    /// Built-in downtime reasons; each maps to a category, a display colour and a reason type.
    /// </summary>
    internal static class PredefinedDowntimeReasons
    {
        /// <summary>
        /// Initialization order matters: GetModel reads
        /// PredefinedDowntimeReasonTypes.PredefinedModels, which lives in another class and is
        /// initialized on first access, so each lookup here gets the shared type instance. A type
        /// with no entry there would come back null.
        /// </summary>
        internal static IReadOnlyList<DowntimeReasonModel> PredefinedModels { get; } = new List<DowntimeReasonModel>()
        {
            new DowntimeReasonModel()
            {
                // The first entry is the catch-all reason, tagged
                // SystemDefinedReasonOfDowntime.Default, and sits under the Fault type and the
                // Unscheduled category. Entries that set SystemDefinedDowntimeReason (Default,
                // Maintenance, Innovation, Break, BreakBetweenShifts, Adjustment, ShortDowntime,
                // ShortAdjustment, ShortEmergencyStop) are the ones the system assigns by itself,
                // so each of those enum values should appear at most once in this list. The three
                // short entries at the end use DowntimeCategory.Undefined rather than Scheduled or
                // Unscheduled. Short setup sits under the Adjustment type and short emergency stop
                // under Fault, not under ShortDowntime. Reasons share a type freely: Fault, for
                // example, covers the undefined reason, lack of blanks, power, electronics,
                // mechanics, hydraulics, accidents and short emergency stops. Colours are written
                // as "#RRGGBB" hex strings.
                Name = new LanguageValuesModel("Не определено", "Undefined"),
                Category = DowntimeCategory.Unscheduled,
                Color = "#8b8b8b",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Fault),
                SystemDefinedDowntimeReason = SystemDefinedReasonOfDowntime.Default
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Смена детали", "Change parts"),
                Category = DowntimeCategory.Scheduled,
                Color = "#6B8E23",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Technology)
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Контроль качества детали", "Part quality control"),
                Category = DowntimeCategory.Scheduled,
                Color = "#DB7093",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Technology)
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Уборка", "Cleaning"),
                Category = DowntimeCategory.Scheduled,
                Color = "#1E90FF",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Service)
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("ТОиР", "Maintenance"),
                Category = DowntimeCategory.Scheduled,
                Color = "#9ACD32",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Service),
                SystemDefinedDowntimeReason = SystemDefinedReasonOfDowntime.Maintenance
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Внедрение", "Innovation"),
                Category = DowntimeCategory.Scheduled,
                Color = "#31DADA",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Service),
                SystemDefinedDowntimeReason = SystemDefinedReasonOfDowntime.Innovation
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("ППР", "Scheduled preventive maintenance"),
                Category = DowntimeCategory.Scheduled,
                Color = "#32CD32",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Maintenance),
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Отсутствие наряд-задания", "Lack of job"),
                Category = DowntimeCategory.Scheduled,
                Color = "#E6E6FA",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Scheduling),
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Обед", "Dinner"),
                Category = DowntimeCategory.Scheduled,
                Color = "#008080",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Break),
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Ремонт", "Repairs"),
                Category = DowntimeCategory.Unscheduled,
                Color = "#800000",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Maintenance),
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Отсутствие инструмента", "Tool missing"),
                Category = DowntimeCategory.Unscheduled,
                Color = "#00008B",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Logistic),
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Отсутствие заготовок", "Lack of blanks"),
                Category = DowntimeCategory.Unscheduled,
                Color = "#DC143C",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Fault),
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Перерыв", "Break"),
                Category = DowntimeCategory.Unscheduled,
                Color = "#BC8F8F",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Break),
                SystemDefinedDowntimeReason = SystemDefinedReasonOfDowntime.Break
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Перерыв между сменами", "Break between shifts"),
                Category = DowntimeCategory.Unscheduled,
                Color = "#806060",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Break),
                SystemDefinedDowntimeReason = SystemDefinedReasonOfDowntime.BreakBetweenShifts
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Отсутствие УП", "Lack of CP"),
                Category = DowntimeCategory.Unscheduled,
                Color = "#C71585",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Technology),
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Ошибки в УП", "Errors in CP"),
                Category = DowntimeCategory.Unscheduled,
                Color = "#9400D3",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Technology),
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Электрика (питание)", "Electrician (power)"),
                Category = DowntimeCategory.Unscheduled,
                Color = "#FFD700",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Fault),
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Электроника", "Electronics"),
                Category = DowntimeCategory.Unscheduled,
                Color = "#00FA9A",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Fault),
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Механика", "Mechanics"),
                Category = DowntimeCategory.Unscheduled,
                Color = "#696969",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Fault),
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Гидравлика", "Hydraulics"),
                Category = DowntimeCategory.Unscheduled,
                Color = "#00FFFF",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Fault),
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Авария (причина неизвестна)", "Accident (reason unknown)"),
                Category = DowntimeCategory.Unscheduled,
                Color = "#FF0000",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Fault),
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Ожидание наладки", "Waiting for setup"),
                Category = DowntimeCategory.Unscheduled,
                Color = "#7B68EE",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Adjustment),
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Наладка другого рабочего центра", "Setting up another machine"),
                Category = DowntimeCategory.Unscheduled,
                Color = "#FF8C00",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Adjustment),
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Наладка", "Setup"),
                Category = DowntimeCategory.Unscheduled,
                Color = "#4B0082",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Adjustment),
                SystemDefinedDowntimeReason = SystemDefinedReasonOfDowntime.Adjustment
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Короткий простой", "Short downtime"),
                Category = DowntimeCategory.Undefined,
                Color = "#FF6347",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.ShortDowntime),
                SystemDefinedDowntimeReason = SystemDefinedReasonOfDowntime.ShortDowntime
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Короткая наладка", "Short setup"),
                Category = DowntimeCategory.Undefined,
                Color = "#7602C9",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Adjustment),
                SystemDefinedDowntimeReason = SystemDefinedReasonOfDowntime.ShortAdjustment
            },
            new DowntimeReasonModel()
            {
                Name = new LanguageValuesModel("Короткий аварийный останов", "Short emergency stop"),
                Category = DowntimeCategory.Undefined,
                Color = "#FF5A5A",
                DowntimeReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Fault),
                SystemDefinedDowntimeReason = SystemDefinedReasonOfDowntime.ShortEmergencyStop
            },
        };
    }
}
