/*
 * Job edit model with an optional production part and an optional maintenance part.
 */
namespace Lanlafen.DORSANEX.Host.Contracts
{
    public class ProductionOrMaintenanceJobEditModel : BaseJobEditModel
    {
        public ProductionJobEditModel Production { get; set; }

        public MaintenanceJobEditModel Maintenance { get; set; }
    }
}
