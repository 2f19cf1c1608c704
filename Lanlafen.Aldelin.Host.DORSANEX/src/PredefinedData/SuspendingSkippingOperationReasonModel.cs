/*
 * A suspending or skipping reason: a localized name plus a display color string.
 */
using DORSANEX.Core;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{
    internal class SuspendingSkippingOperationReasonModel
    {
        internal LanguageValuesModel Name { get; set; }
        internal string Color { get; set; }
    }
}
