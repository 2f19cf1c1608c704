/*
 * Maps each ticket placeholder token to a delegate that fetches a localized label when invoked, to
 * be merged by DescriptionTagService together with the other description tag collections. The
 * translation happens on every evaluation rather than once at construction.
 */
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TicketNotifierDescriptionTagCollection : IDescriptionTagCollection
{
    /// <summary>
    /// The constants hold the bare dotted tag names, while the dictionary keys wrap them in braces,
    /// so TicketGroup, "Ticket.Group", corresponds to the key "{Ticket.Group}".
    /// </summary>
    public const string TicketGroup = "Ticket.Group";
    public const string TicketSource = "Ticket.Source";
    public const string TicketType = "Ticket.Type";
    public const string TicketAuthor = "Ticket.Author";
    public const string TicketExecutor = "Ticket.Executor";
    public const string TicketStartDate = "Ticket.StartDate";
    public const string TicketCurrentStageType = "Ticket.CurrentStageRecord.StageType";
    public const string TicketCurrentStageTimestamp = "Ticket.CurrentStageRecord.TimeStamp";
    public const string TicketUrl = "Ticket.URL";
    public const string TicketComment = "Ticket.Comment";
    
    public Dictionary<string, Func<string>> Items { get; set; }

    public TicketNotifierDescriptionTagCollection(ILocalizationService localizer)
    {
        // A key repeated in another collection is resolved by DescriptionTagService, where the
        // collection enumerated later replaces the earlier delegate.
        Items = new Dictionary<string, Func<string>>
        {
            ["{Ticket.Group}"] = () => localizer.Translate("title_ticketGroup"),
            ["{Ticket.Source}"] = () => localizer.Translate("title_ticketSource"),
            ["{Ticket.Type}"] = () => localizer.Translate("ticketType"),
            ["{Ticket.Author}"] = () => localizer.Translate("ticketAuthor"),
            ["{Ticket.Executor}"] = () => localizer.Translate("mechanic"),
            ["{Ticket.StartDate}"] = () => localizer.Translate("ticketStartDate"),
            ["{Ticket.CurrentStageRecord.StageType}"] = () => localizer.Translate("ticketCurrentStageType"),
            ["{Ticket.CurrentStageRecord.TimeStamp}"] = () => localizer.Translate("ticketCurrentStageTimestamp"),
            ["{Ticket.URL}"] = () => localizer.Translate("ticketUrl"),
            ["{Ticket.Comment}"] = () => localizer.Translate("ticketComment"),
        };
    }
}
