/*
 * Summarizes a job on one equipment item: job and product names, production type, and planned and
 * actual counts.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class MasterEquipmentRegistrationJobDto
{
    public long EquipmentId { get; set; }
    public ProductionType ProductionType { get; set; }
    public required string JobName { get; set; }
    public required string ProductName { get; set; }
    public decimal PlanedCount { get; set; }
    public decimal ActualCount { get; set; }
}
