/*
 * Tree node for one trigger on a driver state. It is shown under the given friendly name and
 * stores the driver, state and trigger identifiers.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Элемент дерева системы - триггер состояния драйвера
    /// </summary>
    public class StateTriggerDorsanexTreeViewModel : BaseDorsanexTreeViewModel
    {
        public Guid DriverIdentifier { get; set; }

        public Guid DriverStateIdentifier { get; set; }

        public Guid TriggerIdentifier { get; set; }

        public bool HasItems { get; set; }

        /// <summary>
        /// Unlike the sibling nodes, the id here is the trigger identifier alone, without the
        /// driver or state identifier.
        /// </summary>
        public StateTriggerDorsanexTreeViewModel(string serverName, long serverId, Guid driverIdentifier, Guid driverStateIdentifier, StateTriggerInfo stateTriggerInfo, string friendlyName) : base(stateTriggerInfo.TriggerIdentifier.ToString(), friendlyName, Types.Trigger, serverName, serverId) 
        {
            DriverIdentifier = driverIdentifier;
            DriverStateIdentifier = driverStateIdentifier;
            TriggerIdentifier = stateTriggerInfo.TriggerIdentifier;
            HasItems = false;
        }
    }
}
