using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Data transfer object for <see cref="IEquipmentStaffService"/>.
    /// </summary>
    [JsonExcludeTypeInfo]
    public class EquipmentStaffRoleDto
    {
        /// <summary>
        /// Translated staff role name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Staff role.
        /// </summary>
        public EquipmentStaffRole Value { get; set; }
    }
}
