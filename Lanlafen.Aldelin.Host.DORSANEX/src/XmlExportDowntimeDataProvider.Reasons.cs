using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public partial class XmlExportDowntimeDataProvider
  {
    /// <summary>
    /// The downtime reasons set on the record, each with its period and the user who set it. A reason still open
    /// ends where the record ends, or now for an open record.
    /// </summary>
    public XmlDowntimeReasonExport[] GetReasons(EquipmentStateRecordModel record)
    {
      var now = DateTimeOffset.Now;
      return equipmentStateRecordService.GetDowntimeReasons(record.Id)
        .AsEnumerable()
        .Select(reason =>
        {
          var end = reason.EndDate ?? record.EndDate ?? now;
          return new XmlDowntimeReasonExport
          {
            StartTime = reason.StartDate,
            EndTime = end,
            Duration = end - reason.StartDate,
            Reason = reason.Reason?.Name,
            User = reason.User == null ? null : GetUserById(reason.User.Id)
          };
        })
        .ToArray();
    }
  }
}
