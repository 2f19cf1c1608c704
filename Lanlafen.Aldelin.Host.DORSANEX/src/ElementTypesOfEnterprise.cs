/*
 * Kinds of node in the enterprise structure tree, with plural collection nodes listed beside their
 * single counterparts, such as Departments and Department.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// type of element of the substructure of DORSANEX
    /// </summary>
    public enum ElementTypesOfEnterprise
    {
        /// <summary>
        /// The values are implicit from Undefinded as 0, so inserting a member anywhere but at the
        /// end renumbers every later member.
        /// </summary>
        Undefinded = 0,
        Enterprise,
        Site,
        Department,
        Equipment,
        Departments,
        Equipments,
        Logs,
        Log,
        Indicators,
        Indicator,
        LogData,
        EquipmentOperators,
        EquipmentOperator,
        Loading,
        Devices,
        Modules,
        Module,
        EquipmentForemen,
        EquipmentForeman,
        EquipmentMechanics,
        EquipmentMechanic,
        EquipmentVideo,
        Enterprises,
        DevicesWithIndicators,
        DeviceWithIndicators,
        StorageZone,
        StorageUnit,
        StorageLocation,
        StorageZones,
        Magazine,
        MagazinePlace
    }
}
