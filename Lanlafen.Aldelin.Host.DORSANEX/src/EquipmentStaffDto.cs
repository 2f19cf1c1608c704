using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Data transfer object for <see cref="IEquipmentStaffService.GetTeam(long)"/> method.
    /// </summary>
    [JsonExcludeTypeInfo]
    public class EquipmentStaffDto
    {
        /// <summary>
        /// Id.
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// Order in the team list.
        /// </summary>
        public int Order { get; set; }
        /// <summary>
        /// Staff.
        /// </summary>
        public StaffDto Staff { get; set; }
        /// <summary>
        /// Staff role.
        /// </summary>
        public EquipmentStaffRoleDto StaffRole { get; set; }
        /// <summary>
        /// Equipment.
        /// </summary>
        public OperatorEquipmentDto Equipment { get; set; }
    }
}
