/*
 * Extends TicketDto with display names for the equipment, department, author and executor.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class TicketWithEquipmentAndUserDto : TicketDto
{
	public string EquipmentName { get; set; }

	public string DepartmentName { get; set; }

	public string AuthorDisplayName { get; set; }

	public string ExecutorDisplayName { get; set; }
}
