/*
 * Makes a tree node for one configured driver state. Its id joins the driver and state
 * identifiers, so equal state identifiers under different drivers stay distinct. Its label adds
 * the device class and device number in parentheses after the state name.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Элемент дерева системы - состояние драйвера
    /// </summary>
    public class DriverStateDorsanexTreeViewModel : BaseDorsanexTreeViewModel
    {
        public Guid DriverIdentifier { get; set; }

        public Guid DriverStateIdentifier { get; set; }

        /// <summary>
        /// Возможно ли добавить провайдер на данном состоянии
        /// </summary>
        public bool CanAddProvider { get; set; }

        /// <summary>
        /// Имя состояния
        /// </summary>
        public string Name { get; set; }

        public DriverStateDorsanexTreeViewModel(string serverName, long serverId, DriverStateConfigurationInfo driverStateConfigurationInfo) :
            base($"{driverStateConfigurationInfo.DriverIdentifier}{driverStateConfigurationInfo.Identifier}", $"{driverStateConfigurationInfo.Name} ({driverStateConfigurationInfo.DeviceClass} {driverStateConfigurationInfo.DeviceNumber})", Types.DriverState, serverName, serverId)
        {
            DriverIdentifier = driverStateConfigurationInfo.DriverIdentifier;
            DriverStateIdentifier = driverStateConfigurationInfo.Identifier;
            // A provider may be added only while the state has none.
            CanAddProvider = driverStateConfigurationInfo.Provider == null;
            Group = driverStateConfigurationInfo.Group;
            Name = driverStateConfigurationInfo.Name;

            // An unpublished state swaps its type icon for an eye-off icon.
            if (!driverStateConfigurationInfo.Publish)
            {
                IconSrc = FontAwesomeIcon.EyeOff.GetFullClass();
            }

            // This check is independent of the icon change: an inactive state is gray whether it
            // is published or not.
            if (!driverStateConfigurationInfo.IsActive)
            {
                Style = $"color: {ColorDisabled};";
            }
        }
    }
}
