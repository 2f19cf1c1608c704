/*
 * Makes a tree node for one driver, keyed by its identifier and labelled with its name and type;
 * for example, name Mill and type T give "Mill (T)".
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Элемент дерева системы - драйвер
    /// </summary>
    public class DriverDorsanexTreeViewModel : BaseDorsanexTreeViewModel
    {
        public string DriverName { get; set; }

        public Guid DriverIdentifier { get; set; }

        public DorsanexDriverType DriverType { get; set; }

        public bool Enabled { get; set; }

        public DriverDorsanexTreeViewModel(long serverId, string serverName, DriverDescription driverDescription) 
            : base(driverDescription.Identifier.ToString(), $"{driverDescription.Name} ({driverDescription.Type})", Types.Driver, serverName, serverId)
        {
            DriverName = driverDescription.Name;
            DriverType = driverDescription.Type;
            DriverIdentifier = driverDescription.Identifier;
            Enabled = driverDescription.IsEnabled;
            // Validity is checked first, so an invalid driver is red even when it is disabled.
            // Only a valid, disabled driver turns gray, and a valid, enabled one keeps the base
            // color.
            if (!driverDescription.IsValid)
            {
                Style = $"color: {ColorInvalid};";
            }
            else
            {
                if (!driverDescription.IsEnabled)
                {
                    Style = $"color: {ColorDisabled};";
                }
            }
        }
    }
}
