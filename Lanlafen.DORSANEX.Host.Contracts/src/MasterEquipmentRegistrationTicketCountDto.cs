/*
 * Number of opened tickets for one equipment item.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class MasterEquipmentRegistrationTicketCountDto
{
    public long EquipmentId { get; set; }
    public int OpenedTicketCount { get; set; }
}
