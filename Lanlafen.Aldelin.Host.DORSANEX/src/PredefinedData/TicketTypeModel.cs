/*
 * A ticket type: localized name plus an integer index.
 */
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{
    internal class TicketTypeModel
    {
        internal LanguageValuesModel Name { get; set; }
        internal int Index { get; set; }
    }
}
