/*
 * Builds a view of one downtime from either a classified downtime reason or a bare equipment state
 * record. Both constructors reject a null argument with ArgumentNullException. The reason
 * constructor copies ids, status, stop class and comment, and wraps the state record, catalog
 * reason and user in their own models. The record constructor fills only Record and leaves every
 * other property at its default.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class EquipmentDowntimeReasonModel
  {
    public long Id { get; set; }

    public long DowntimeId { get; set; }

    public EquipmentStateRecordModel Record { get; set; }

    public DowntimeStatus Status { get; set; }

    public string DowntimeType { get; set; }

    public string DowntimeCategory { get; set; }

    public DowntimeStopClass StopClass { get; set; }

    public ReferenceBookReasonsOfDowntimeData Reason { get; set; }

    public string OperatorComment { get; set; }

    public UserModel User { get; set; }

    public EquipmentDowntimeReasonModel(DowntimeReason reason)
      : this(reason, null)
    {
    }

    public EquipmentDowntimeReasonModel(DowntimeReason reason, ReferenceBookReasonsOfDowntime reasonOfDowntime)
    {
      if (reason == null)
      {
        throw new ArgumentNullException(nameof(reason));
      }

      Id = reason.Id;
      DowntimeId = reason.DowntimeInfo.Id;
      Record = new EquipmentStateRecordModel(reason.DowntimeInfo.Record);
      Status = reason.Status;
      DowntimeType = reason.Reason.ReasonType.Name;
      // DowntimeType and DowntimeCategory always come from reason.Reason. When a different catalog
      // reason is passed, only the Reason data reflects it.
      DowntimeCategory = reason.Reason.ReasonCategory.GetName();
      StopClass = reason.DowntimeInfo.StopClass;
      Reason = new ReferenceBookReasonsOfDowntimeData(reasonOfDowntime ?? reason.Reason);
      OperatorComment = reason.OperatorComment;

      // User stays null when the reason has no user attached.
      if (reason.User != null)
      {
        User = new UserModel(reason.User);
      }
    }

    public EquipmentDowntimeReasonModel(EquipmentStateRecord record)
    {
      if (record == null)
      {
        throw new ArgumentNullException(nameof(record));
      }

      Record = new EquipmentStateRecordModel(record);
    }

    public EquipmentDowntimeReasonModel() { }
  }
}
