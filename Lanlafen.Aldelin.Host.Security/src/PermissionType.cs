using System.Resources;

namespace Lanlafen.Aldelin.Host.Security
{
    /// <summary>
    /// Defines type for permission.
    /// </summary>
    public enum PermissionType
    {
        /// <summary>
        /// Permission granted to users or groups by SID; the other members are types of setting
        /// values.
        /// </summary>
        Subject = 1,
        /// <summary>
        /// Setting that holds a text value.
        /// </summary>
        Text = 2,
        /// <summary>
        /// Setting that holds a true or false value.
        /// </summary>
        Bool = 3,
        /// <summary>
        /// Setting that holds a numeric value.
        /// </summary>
        Number = 4,
        /// <summary>
        /// Setting whose value is chosen from an enumeration.
        /// </summary>
        Enum = 5
    }
}
