/*
 * Folder node labelled Triggers for one driver state. Its id joins the enum name StateTriggers
 * with the driver and state identifiers, giving one id per state of each driver.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Элемент дерева системы - триггеры состояния драйвера
    /// </summary>
    public class StateTriggersDorsanexTreeViewModel : BaseDorsanexTreeViewModel
    {
        public Guid DriverIdentifier { get; set; }

        public Guid DriverStateIdentifier { get; set; }

        public StateTriggersDorsanexTreeViewModel(string serverName, long serverId, Guid driverIdentifier, Guid driverStateIdentifier) 
            : base(Types.StateTriggers + driverIdentifier.ToString() + driverStateIdentifier.ToString(), "Triggers", Types.StateTriggers, serverName, serverId)
        {
            DriverIdentifier = driverIdentifier;
            DriverStateIdentifier = driverStateIdentifier;
        }
    }
}
