/*
 * Declares callbacks for downtime events on an equipment id: the last reason changed, a downtime
 * created, completed, and its reason changed. The last three carry a DowntimeInfoModel.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDowntimeInvoker
    {
        void OnLastDowntimeChanged(long equipmentId, EquipmentDowntimeReasonModel data);

        void OnDowntimeCreated(long equipmentId, DowntimeInfoModel data);

        void OnDowntimeCompleted(long equipment, DowntimeInfoModel data);

        void OnDowntimeReasonChanged(long equipment, DowntimeInfoModel data);
    }
}
