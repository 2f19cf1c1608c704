/*
 * Maintenance-specific part of a job edit form.
 */
namespace Lanlafen.DORSANEX.Host.Contracts
{
    public class MaintenanceJobEditModel
    {
        public MaintenanceType MaintenanceType { get; set; }


        public string MaintenanceCause { get; set; }

        /// <summary>
        /// Reference to a rule version as an id and name pair.
        /// </summary>
        public IdNameModel MaintenanceRuleVersion { get; set; }
    }
}
