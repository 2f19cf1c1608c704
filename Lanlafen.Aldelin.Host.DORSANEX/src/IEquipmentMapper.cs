/*
 * Declares generic mapping of an Equipment entity to T, on top of IMapperBase.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IEquipmentMapper : IMapperBase
    {
        T Map<T>(Equipment equipment);
    }
}
