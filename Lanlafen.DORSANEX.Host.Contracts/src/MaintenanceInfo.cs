/*
 * Pairs an id with a maintenance flag.
 */
namespace Lanlafen.DORSANEX.Host.Contracts
{
    public class MaintenanceInfo
    {
        public long Id { get; set; }

        public bool Maintenance { get; set; }
    }
}
