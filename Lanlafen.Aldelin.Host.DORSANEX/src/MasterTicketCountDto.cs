/*
 * Data object holding two integer ticket counts, one for important tickets.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;


[JsonExcludeTypeInfo]
public class MasterTicketCountDto
{

    public int TicketsCount { get; set; }

    public int ImportantTicketsCount { get; set; }

}
