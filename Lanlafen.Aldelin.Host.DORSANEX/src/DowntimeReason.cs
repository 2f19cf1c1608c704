/*
 * Records one reason assigned to a downtime on a piece of equipment, with its time span, status,
 * operator comment and the user who set it. The constructor takes the downtime info and the reason
 * and derives the equipment and the initial status from them. The indexes serve lookups by status
 * and dates, by downtime info and by equipment.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using DowntimeStatus = Lanlafen.DORSANEX.Host.Contracts.DowntimeStatus;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// One index keeps each equipment's rows ordered by StartDate descending and carries EndDate,
  /// Reason, Status and DowntimeInfo alongside; another leads with Equipment, Status and EndDate.
  /// </summary>
  [HierarchyRoot]
  [Index(nameof(Status), nameof(StartDate), nameof(EndDate), nameof(DowntimeInfo))]
  [Index(nameof(DowntimeInfo), KeyFields = new[] { nameof(Reason) })]
  [Index(nameof(DowntimeInfo), nameof(StartDate), nameof(EndDate), nameof(Reason))]
  [Index(nameof(EndDate))]
  [Title("title_downtimeReason")]
  [Index(nameof(Equipment), "StartDate:DESC", IncludedFields = new[] { "EndDate", "Reason", "Status", "DowntimeInfo" })]
  [Index(nameof(Equipment), nameof(Status), nameof(EndDate), "StartDate:DESC")]
  public class DowntimeReason : JournalBase
  {
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public Equipment Equipment
    {
      get { return GetFieldValue<Equipment>(nameof(Equipment)); }
      set { SetFieldValue(nameof(Equipment), value); }
    }

    [Field]
    [Title("title_downtimeInfo")]
    public DowntimeInfo DowntimeInfo
    {
      get { return GetFieldValue<DowntimeInfo>(nameof(DowntimeInfo)); }
      private set { SetFieldValue(nameof(DowntimeInfo), value); }
    }

    [Field]
    [Title("title_startDate")]
    public DateTimeOffset StartDate
    {
      get { return GetFieldValue<DateTimeOffset>(nameof(StartDate)); }
      set { SetFieldValue(nameof(StartDate), value); }
    }

    // Nullable: the constructor stores a null end date as given.
    [Field]
    [Title("title_endDate")]
    public DateTimeOffset? EndDate
    {
      get { return GetFieldValue<DateTimeOffset?>(nameof(EndDate)); }
      set { SetFieldValue(nameof(EndDate), value); }
    }

    [Field]
    [Title("title_status")]
    public DowntimeStatus Status
    {
      get { return GetFieldValue<DowntimeStatus>(nameof(Status)); }
      set { SetFieldValue(nameof(Status), value); }
    }

    [Field]
    [Title("title_downtimeReason")]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Default)]
    public ReferenceBookReasonsOfDowntime Reason
    {
      get { return GetFieldValue<ReferenceBookReasonsOfDowntime>(nameof(Reason)); }
      set { SetFieldValue(nameof(Reason), value); }
    }

    [Field]
    [Title("title_operatorComment")]
    public string OperatorComment
    {
      get { return GetFieldValue<string>(nameof(OperatorComment)); }
      set { SetFieldValue(nameof(OperatorComment), value); }
    }

    [Field]
    [Title("title_user")]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Clear)]
    public User User
    {
      get { return GetFieldValue<User>(nameof(User)); }
      set { SetFieldValue(nameof(User), value); }
    }

    public DowntimeReason(DowntimeInfo downtimeInfo, DateTimeOffset startDate, DateTimeOffset? endDate, ReferenceBookReasonsOfDowntime reason, User user)
    {
      // downtimeInfo, reason and user are all required, and a null raises ArgumentNullException;
      // the checks run in assignment order, so a null downtimeInfo is reported before a null
      // reason.
      DowntimeInfo = downtimeInfo ?? throw new ArgumentNullException("downtimeInfo");
      StartDate = startDate;
      EndDate = endDate;
      Reason = reason ?? throw new ArgumentNullException("reason");
      // Only a reason whose SystemDefinedReasonOfDowntime is Default starts as Active; any other
      // system-defined reason starts as Finished.
      Status = reason.SystemDefinedReasonOfDowntime == SystemDefinedReasonOfDowntime.Default ? DowntimeStatus.Active : DowntimeStatus.Finished;
      // Equipment is taken from the downtime's record at construction; the public setter can later
      // change it independently of DowntimeInfo.
      Equipment = downtimeInfo.Record.Equipment;
      User = user ?? throw new ArgumentNullException("user");
    }
  }
}
