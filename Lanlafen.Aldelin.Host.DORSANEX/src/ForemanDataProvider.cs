/*
 * Builds foreman-facing views: lists of work center cards, a single work center card, operator and
 * mechanic lists, and an operator card. Each view is limited to the work centers that the foreman
 * SID may reach in the Foreman role at the current clock time, as reported by the staff guard. The
 * public methods first get the accessible ids, in strict or non-strict mode. They then narrow the
 * ids by caller filters, open foreman shifts or operator assignments, and pass them to Get, whose
 * WorkCenterCard results are sorted by work-center name. The operator card instead collects the
 * operator's open personal shifts and per-work-center jobs, tickets, downtimes and pending
 * approvals, then merges them in BuildOperatorCard.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class ForemanDataProvider
{
  /// <summary>
  /// Taken from the database context in the constructor; the downtime, mechanic and personal-shift
  /// queries run on it.
  /// </summary>
  private readonly Session session;
  /// <summary>
  /// Read anew in each access or count call, so two calls in one request can see slightly different
  /// instants.
  /// </summary>
  private readonly global::DORSANEX.Core.Services.IDateTimeOffsetProvider clock;
  private readonly IEquipmentStaffService equipmentStaffService;
  private readonly IWorkCenterStaffGuard workCenterStaffGuard;
  private readonly ForemanShiftService foremanShiftService;
  private readonly ApprovalService approvalService;
  private readonly Lanlafen.Aldelin.Host.Security.IUserStore userStore;

  private readonly TicketStageType[] importantStageTypes =
  [
    TicketStageType.New,
    TicketStageType.ExecutionImpossible,
    TicketStageType.ExecutionRefused,
    TicketStageType.CompletedByExecutor,
    TicketStageType.RefusedByAuthor
  ];

  public ForemanDataProvider(global::DORSANEX.Core.DO.Context.IDatabaseContext dbContext, global::DORSANEX.Core.Services.IDateTimeOffsetProvider clock, IEquipmentStaffService equipmentStaffService, IWorkCenterStaffGuard workCenterStaffGuard, ForemanShiftService foremanShiftService, ApprovalService approvalService, Lanlafen.Aldelin.Host.Security.IUserStore userStore)
  {
    session = dbContext.Session;
    this.clock = clock;
    this.equipmentStaffService = equipmentStaffService;
    this.workCenterStaffGuard = workCenterStaffGuard;
    this.foremanShiftService = foremanShiftService;
    this.approvalService = approvalService;
    this.userStore = userStore;
  }

  /// <summary>
  /// With strict set, the guard applies its stricter check; GetWorkCentersCards passes its
  /// onlyOpenForemanShifts flag here, which ties that check to open foreman shifts.
  /// </summary>
  private long[] GetAccessibleWorkCenterIds(string foremanSid, bool strict) =>
    workCenterStaffGuard.GetAccessibleWorkCenterIds(foremanSid, EquipmentStaffRole.Foreman, clock.Now, strict);

  /// <summary>
  /// Counts Ignored downtimes per work center: those still open (no end date) plus those that ended
  /// at or after the given start. Each query takes at most 100 rows, and the merged list is cut to
  /// 100 again, so the count never exceeds 100. For example, 70 open plus 50 recently ended gives
  /// 120 start dates, and the count is 100. Each work center costs two queries.
  /// </summary>
  private Dictionary<long, int> GetDowntimesCountForWorkCenters(Dictionary<long, DateTimeOffset> startByWorkCenter)
  {
    var result = new Dictionary<long, int>();
    foreach (var (workCenterId, start) in startByWorkCenter) {
      var self             = session.Query.All<DowntimeReason>().Where(x => x.Equipment.Id == workCenterId).Where(x => x.Status == DowntimeStatus.Ignored).Where(x => x.EndDate == null).OrderByDescending(x => x.StartDate).Take(100).Select(x => x.StartDate).ToArray();
      var overlapping      = session.Query.All<DowntimeReason>().Where(x => x.Equipment.Id == workCenterId).Where(x => x.Status == DowntimeStatus.Ignored).Where(x => x.EndDate >= start).OrderByDescending(x => x.StartDate).Take(100).Select(x => x.StartDate).ToArray();
      var combined         = self.Concat(overlapping).OrderByDescending(x => x).Take(100).ToArray();
      result[workCenterId] = combined.Length;
    }
    return result;
  }

  /// <summary>
  /// Makes one approval-service call per work center; ToDictionary throws on duplicate ids, so
  /// callers pass distinct ids.
  /// </summary>
  private Dictionary<long, int> GetRequestsCount(long[] workCenterIds, string foremanUserSid) =>
    workCenterIds.ToDictionary(x => x, x => approvalService.GetPendingCountForForeman(foremanUserSid, x, clock.Now));

  /// <summary>
  /// Walks up the owner map from the given department and includes that department first. For
  /// example, the map {5→3, 3→1, 1→null} and id 5 yield [5, 3, 1]. An id missing from the map
  /// yields just [id].
  /// </summary>
  private static long[] GetParentDepartmentIds(long departmentId, Dictionary<long, long?> departmentOwnerMap)
  {
    var result              = new List<long>();
    var current             = departmentId;
    while (true) {
      result.Add(current);
      if (!departmentOwnerMap.TryGetValue(current, out var parent) || parent == null) {
        break;
      }
      current = parent.Value;
    }
    return result.ToArray();
  }

  public IEnumerable<WorkCenterCard> GetWorkCentersCards(string foremanSid, bool onlyOpenForemanShifts, long[]? workCenterIds = null)
  {
    var accessible = GetAccessibleWorkCenterIds(foremanSid, onlyOpenForemanShifts);
    // A null or empty filter leaves the accessible set unchanged; a non-empty filter can only
    // shrink it and never adds ids the foreman cannot reach.
    if (workCenterIds is { Length: > 0 }) {
      accessible = accessible.Intersect(workCenterIds).ToArray();
    }
    return Get(accessible, foremanSid).OrderBy(x => x.WorkCenter.Name);
  }

  public IEnumerable<WorkCenterCard> GetAvailableWorkCentersForShifts(string foremanSid, long[]? workCenterIds)
  {
    // Non-strict access is used here, so centers are offered even when the stricter check would
    // fail. Centers where this foreman already has an open shift are then removed.
    var accessible = GetAccessibleWorkCenterIds(foremanSid, false);
    var openForeman = foremanShiftService.GetOpenShiftWorkCenters(foremanSid).Select(x => x.Id).ToArray();
    var result = accessible.Except(openForeman).ToArray();
    if (workCenterIds is { Length: > 0 }) {
      result = result.Intersect(workCenterIds).ToArray();
    }
    return Get(result, foremanSid).OrderBy(x => x.WorkCenter.Name);
  }

  public WorkCenterCard? GetWorkCenterCard(string foremanSid, long workCenterId)
  {
    var accessible = GetAccessibleWorkCenterIds(foremanSid, strict: true);
    // An inaccessible id yields null rather than an exception, so callers cannot tell it apart
    // from a missing card.
    if (!accessible.Contains(workCenterId)) {
      return null;
    }
    return Get([workCenterId], foremanSid).First();
  }

  public PersonnelWithPositionInfoDto[] GetAvailableOperatorsForShift(string foremanSid, long? workCenterId = null)
  {
    // Ensure the current SID actually has a Foreman role for the requested work center (or any allowed center if not specified)
    if (workCenterId.HasValue) {
      // The role check runs before any data is read, and only for the requested center. Without an
      // id, the strict accessible list is used instead, and an empty list returns early without
      // calling the array overload.
      workCenterStaffGuard.EnsureHasRoleForWorkCenter(foremanSid, workCenterId.Value, EquipmentStaffRole.Foreman, clock.Now, strict: true);
      return GetAvailableOperatorsForShift([workCenterId.Value]);
    }

    var wcIds = GetAccessibleWorkCenterIds(foremanSid, strict: true);
    if (wcIds.Length == 0) {
      return [];
    }

    return GetAvailableOperatorsForShift(wcIds);
  }

  public PersonnelWithPositionInfoDto[] GetMechanics(string foremanSid, long workCenterId)
  {
    workCenterStaffGuard.EnsureHasRoleForWorkCenter(foremanSid, workCenterId, EquipmentStaffRole.Foreman, clock.Now, strict: true);

    // Rows are materialized before Distinct, so duplicates are removed in memory by value equality
    // over all five projected fields. A mechanic assigned to the same equipment more than once
    // therefore appears once.
    var staffAssignments = session.Query.All<EquipmentStaff>()
      .Where(x => x.StaffRole == EquipmentStaffRole.Mechanic)
      .Where(x => x.Equipment.Id == workCenterId)
      .Select(x => new { x.Staff.Id, x.Staff.SID, x.Staff.DisplayName, x.Staff.PersonnelNumber, PostionName = x.Staff.Position.Name }).ToArray()
      .Distinct()
      .OrderBy(x => x.DisplayName)
      .ToArray();

    var allDistinctStaff = staffAssignments
      .Select(x => new PersonnelWithPositionInfoDto() { Id = x.Id, SID = x.SID, DisplayName = x.DisplayName, PersonnelNumber = x.PersonnelNumber, PositionName = x.PostionName })
      .ToArray();

    return allDistinctStaff;
  }

  public IEnumerable<WorkCenterCard> GetAvailableWorkCentersForOperatorShift(string foremanSid, long operatorId)
  {
    // 1) Рабочие станции, к которым у текущего форемана есть доступ (и открыта его смена)
    var foremanAccessibleWorkCenterIds = GetAccessibleWorkCenterIds(foremanSid, strict: true);
    if (foremanAccessibleWorkCenterIds.Length == 0) {
      return [];
    }

    // 2) Назначения оператора (он может быть закреплён на нескольких станках)
    var operatorSid       = userStore.GetUserInfo(operatorId).SID;
    // The staff service is queried by SID, so the operator's numeric id is first resolved through
    // the user store.
    var operatorWcIds     = equipmentStaffService.GetWorkCenterIds(EquipmentStaffRole.Operator, operatorSid);
    if (operatorWcIds.Length == 0) {
      return [];
    }

    // 3) Пересечение: станки, где выбранный оператор доступен для назначения и к которым есть доступ у текущего форемана
    var eligibleWorkCenterIds = foremanAccessibleWorkCenterIds.Intersect(operatorWcIds).ToArray();
    if (eligibleWorkCenterIds.Length == 0) {
      return [];
    }

    // 4) Собираем карточки этих станков
    var cards = Get(eligibleWorkCenterIds, foremanSid)
      .OrderBy(x => x.WorkCenter.Name);

    // The result is lazily ordered; Get's results are sorted only when the caller enumerates them.
    return cards;
  }

  public OperatorCard? GetOperatorCard(string foremanSid, long operatorId)
  {
    // Разрешённые станки для текущего форемана
    var foremanAvailableWorkCenterIds = GetAccessibleWorkCenterIds(foremanSid, strict: true);

    // Основная информация об операторе
    var user = Query.All<DorsanexUser>()
      .Where(x => x.Id == operatorId)
      .Select(x => new {
        x.DisplayName,
        x.PersonnelNumber
      })
      .First();

    // Активные персональные смены оператора (в любых станках)
    var userPersonalShiftStation = session.Query.All<PersonalShift>()
      .Where(x => x.Employee.Id == operatorId)
      .Where(x => x.End == null)
      .Select(x => new {
        x.Id,
        x.Start,
        WorkCenterId = x.Equipment.Id
      })
      .ToArray();

    // Оператор не работает на отображаемых форемэном станках - возвращаем только пустую анкету
    if (!userPersonalShiftStation.Any(x => foremanAvailableWorkCenterIds.Contains(x.WorkCenterId))) {
      // Returned when none of the operator's open personal shifts is on a center the foreman may
      // access. It still carries the operator's name and number, but has no shifts and all counts
      // are zero.
      return new OperatorCard {
        Operator = new OperatorCard.OperatorInfo {
          Id = operatorId,
          Name = user.DisplayName,
          PersonnelNumber = user.PersonnelNumber
        },
        Shifts = [],
        Issues = new WorkCenterCard.IssuesInfo {
          DowntimesCount = 0,
          TicketsCount = new ForemanTicketCountDto {
            TicketsCount = 0,
            ImportantTicketsCount = 0
          },
          RequestsCount = 0
        }
      };
    }

    // Once at least one shift is accessible, every open shift is kept. Shifts on centers outside
    // the foreman's strict list are flagged instead of dropped.
    var users = userPersonalShiftStation.Select(x => new ShiftInfo(x.Id, x.Start, x.WorkCenterId, !foremanAvailableWorkCenterIds.Contains(x.WorkCenterId))).ToArray();

    // Distinct ids keep the ToDictionary calls in the helpers, such as GetRequestsCount, from
    // hitting duplicate keys.
    var workCenterIds = users.Select(x => x.WorkCenterId).Distinct().ToArray();

    // Информация по задачам на станках оператора
    var jobInfo = GetJobs(workCenterIds);

    // Имеющиеся заявки
    var ticketsCount = GetTicketsCount(workCenterIds);

    // Начало последней смены оператора - для рассчёта простоев
    var startByWorkCenter = users
      .GroupBy(x => x.WorkCenterId)
      .ToDictionary(x => x.Key,
        x => x.Max(s => s.Start));

    // Each center uses the latest start among the operator's open shifts there. For example,
    // shifts on center 7 starting at 08:00 and 09:00 give 09:00 as the lower bound for ended
    // downtimes.
    var downtimesInfo = GetDowntimesCountForWorkCenters(startByWorkCenter);

    var requestsCount = GetRequestsCount(workCenterIds, foremanSid);

    var workCentersInfo = GetWorkCenters(workCenterIds);

    return BuildOperatorCard(operatorId, user.DisplayName, user.PersonnelNumber, users, workCentersInfo, jobInfo, ticketsCount, downtimesInfo, requestsCount);
  }

  /// <summary>
  /// Every dictionary must hold an entry for each shift's work center, because the indexers throw
  /// KeyNotFoundException otherwise.
  /// </summary>
  private static OperatorCard BuildOperatorCard(long operatorId, string displayName, string personnelNumber, IEnumerable<ShiftInfo> shifts, Dictionary<long, (Lanlafen.DORSANEX.Host.Contracts.IdNameModel, Lanlafen.DORSANEX.Host.Contracts.IdNameModel, Lanlafen.DORSANEX.Host.Contracts.IdNameModel[], bool, bool, long[])> workCenters, Dictionary<long, List<WorkCenterCard.WorkCenterCardJobInfo>> jobs, Dictionary<long, ForemanTicketCountDto> ticketsCount, Dictionary<long, int> downtimesCount, Dictionary<long, int> requestsCount)
  {
    var shiftsArray = shifts.ToArray();

    // Tickets and requests are summed per shift, so a center with two open shifts adds its counts
    // twice. Downtimes below are summed over distinct centers instead.
    var ticketsCountTotal = shiftsArray.Sum(x => ticketsCount[x.WorkCenterId].TicketsCount);

    var ticketsCountImportant = shiftsArray.Sum(x => ticketsCount[x.WorkCenterId].ImportantTicketsCount);

    // Distinct over work-center ids means each center's downtime count is added once, whatever the
    // number of shifts on it.
    var downtimesCountTotal = shiftsArray.Select(x => x.WorkCenterId).Distinct().Sum(x => downtimesCount[x]);

    var requestsCountTotal = shiftsArray.Sum(x => requestsCount[x.WorkCenterId]);

    var result = new OperatorCard() {
      Operator = new OperatorCard.OperatorInfo() {
        Id = operatorId,
        Name = displayName,
        PersonnelNumber = personnelNumber
      },
      Shifts = shiftsArray
        .Select(x => new OperatorCard.PersonalShiftInfo {
          Id           = x.Id,
          Start        = x.Start,
          WorkCenter   = workCenters[x.WorkCenterId].Item1,
          Job          = jobs[x.WorkCenterId].FirstOrDefault(),
          IsOutsideForemanShift = x.IsOutsideForemanShift
        })
        .OrderBy(x => x.WorkCenter.Name)
        .ToArray(),
      Issues = new WorkCenterCard.IssuesInfo() {
        DowntimesCount = downtimesCountTotal,
        TicketsCount = new ForemanTicketCountDto() {
          TicketsCount = ticketsCountTotal,
          ImportantTicketsCount = ticketsCountImportant
        },
        RequestsCount = requestsCountTotal
      },
    };

    // The job of each shift is the first entry of its center's job list, or null when the list is
    // empty. Shifts are ordered by the name of the work center in the tuple's first item.
    return result;
  }

  /// <summary>
  /// Holds one open personal shift. IsOutsideForemanShift is set when its center is missing from
  /// the foreman's strict accessible list.
  /// </summary>
  private sealed record ShiftInfo(long Id, DateTimeOffset Start, long WorkCenterId, bool IsOutsideForemanShift);
}
