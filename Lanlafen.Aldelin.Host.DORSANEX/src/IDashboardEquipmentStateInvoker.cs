/*
 * Declares a callback that passes one equipment's state change to a client id.
 */
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDashboardEquipmentStateInvoker
    {
        void OnEquipmentStateChanged(string clientId, long equipmentId, MachineStateEventInfo data);
    }
}
