/*
 * Groups a driver's states. Its id is the enum name DriverStates followed by the driver
 * identifier, so each driver gets one distinct id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Элемент дерева системы - состояния драйвера
    /// </summary>
    public class DriverStatesDorsanexTreeViewModel(string serverName, long serverId, Guid driverIdentifier, string text) : BaseDorsanexTreeViewModel(Types.DriverStates + driverIdentifier.ToString(), text, Types.DriverStates, serverName, serverId)
    {
        public Guid DriverIdentifier { get; set; } = driverIdentifier;
    }
}
