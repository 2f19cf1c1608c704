/*
 * Declares generic mapping of an EquipmentStaff entity to T, on top of IMapperBase.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IEquipmentStaffMapper : IMapperBase
    {
        T Map<T>(EquipmentStaff equipmentStaff);
    }
}
