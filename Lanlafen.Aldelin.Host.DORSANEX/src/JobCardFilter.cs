/*
 * Filter criteria for job cards: a staff role, work center ids and job statuses, all required.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class JobCardFilter
{
	public required EquipmentStaffRole Role { get; set; }
	
	public required long[] WorkCenterIds { get; set; }
	
	public required JobStatus[] Statuses { get; set; }
}
