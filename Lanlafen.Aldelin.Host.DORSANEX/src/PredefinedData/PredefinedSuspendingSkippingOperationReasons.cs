/*
 * Supplies two default reasons, off time and break, each with a Russian and English name and a
 * display colour.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{
    internal static class PredefinedSuspendingSkippingOperationReasons
    {
        internal static IReadOnlyList<SuspendingSkippingOperationReasonModel> PredefinedModels { get; } = new List<SuspendingSkippingOperationReasonModel>
        {
            new()
            {
                // Color is a six-digit hex string with a leading #, in the CSS form.
                Name = new LanguageValuesModel("Нерабочее время", "Off time"),
                Color = "#6B8E23"
            },
            new()
            {
                Name = new LanguageValuesModel("Перерыв", "Break"),
                Color = "#DB7093"
            }
        };
    }
}
