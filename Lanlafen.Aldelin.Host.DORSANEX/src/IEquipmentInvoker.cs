/*
 * Declares a callback that passes an equipment's changed short model.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IEquipmentInvoker
    {
        void OnEquipmentChanged(long equipmentId, EquipmentShortModel data);
    }
}
