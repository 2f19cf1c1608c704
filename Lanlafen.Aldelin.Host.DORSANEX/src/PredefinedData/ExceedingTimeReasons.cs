/*
 * Lists the two fixed reasons for exceeding a time norm, each with a two-language name and a
 * display color. The entries carry no Guid or enum key, so they can be told apart only by position
 * or by name.
 */
using System.Collections.Generic;

using DORSANEX.Core;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{
    internal class ExceedingTimeReasonModel
    {
        internal LanguageValuesModel Name { get; set; }
        internal string Color { get; set; }
    }

    internal static class PredefinedExceedingTimeReasons
    {
        internal static IReadOnlyList<ExceedingTimeReasonModel> PredefinedModels { get; } = new List<ExceedingTimeReasonModel>()
        {
            new ExceedingTimeReasonModel()
            {
                // Color is a "#RRGGBB" hex string; here "#6B8E23" is red 0x6B, green 0x8E, blue
                // 0x23.
                Name = new LanguageValuesModel("Некорректная норма", "Incorrect rate"),
                Color = "#6B8E23",
            },
            new ExceedingTimeReasonModel()
            {
                Name = new LanguageValuesModel("Отсутствует операция", "There is no operation"),
                Color = "#DB7093",
            }
        };
    }
}
