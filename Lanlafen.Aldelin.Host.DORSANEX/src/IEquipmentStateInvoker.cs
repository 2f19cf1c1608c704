/*
 * Declares callbacks for an equipment's raw state change event and for its summarized state
 * record.
 */
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IEquipmentStateInvoker
    {
        void OnEquipmentStateChanged(long equipmentId, MachineStateEventInfo data);

        void OnEquipmentSummaryStateChanged(long equipmentId, EquipmentStateRecordModel data);
    }
}
