/*
 * A ticket source: a localized name and the ticket types under it.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{

    using global::DORSANEX.Core.Localization;
    internal class TicketSourceModel
    {
        internal LanguageValuesModel Name { get; set; }
        internal TicketTypeModel[] Types { get; set; }
    }
}
