/*
 * Holds two ticket counts: all tickets and the important ones.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class ForemanTicketCountDto
{
    public int TicketsCount { get; set; }

    public int ImportantTicketsCount { get; set; }
}
