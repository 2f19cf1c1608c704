/*
 * Job edit model that adds production and maintenance parts, and nothing here requires exactly one
 * of them.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class ProductionOrMaintenanceJobEditModel : BaseJobEditModel
{
    public ProductionJobEditModel Production { get; set; }
    public MaintenanceJobEditModel Maintenance { get; set; }
}
