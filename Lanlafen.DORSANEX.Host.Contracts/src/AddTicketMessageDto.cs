/*
 * Carries the single message text used when adding a message to a ticket.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class AddTicketMessageDto
{
    public string Message { get; set; }
}
