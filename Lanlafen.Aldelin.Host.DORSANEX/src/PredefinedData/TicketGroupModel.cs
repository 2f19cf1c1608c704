/*
 * One ticket group: localized name, icon, index and sources, each source carrying its own ticket
 * types.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{

    using global::DORSANEX.Core.Localization;
    internal class TicketGroupModel
    {
        internal LanguageValuesModel Name { get; set; }
        internal string Icon { get; set; }
        internal int Index { get; set; }
        internal TicketSourceModel[] Sources { get; set; }
    }
}
