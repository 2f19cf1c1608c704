using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// The queries the foreman's cards are built from: one dictionary per kind of data, keyed by work
/// centre id, with an entry for every id asked for.
/// </summary>
public partial class ForemanDataProvider
{
  public IEnumerable<OperatorCard> GetOperatorsCards(string foremanSid, long[] operatorIds) =>
    operatorIds.Select(operatorId => GetOperatorCard(foremanSid, operatorId)).Where(card => card != null);

  /// <summary>
  /// Operators staffed on any of the work centres, each once, by name.
  /// </summary>
  private PersonnelWithPositionInfoDto[] GetAvailableOperatorsForShift(long[] workCenterIds) =>
    session.Query.All<EquipmentStaff>()
      .Where(x => x.StaffRole == EquipmentStaffRole.Operator)
      .Where(x => workCenterIds.Contains(x.Equipment.Id))
      .Select(x => new { x.Staff.Id, x.Staff.SID, x.Staff.DisplayName, x.Staff.PersonnelNumber, PositionName = x.Staff.Position.Name }).ToArray()
      .Distinct()
      .OrderBy(x => x.DisplayName)
      .Select(x => new PersonnelWithPositionInfoDto { Id = x.Id, SID = x.SID, DisplayName = x.DisplayName, PersonnelNumber = x.PersonnelNumber, PositionName = x.PositionName })
      .ToArray();

  /// <summary>
  /// Work centre, its department, its groups, the two "allow multiple shifts" flags and the
  /// department with its parents.
  /// </summary>
  private Dictionary<long, (IdNameModel, IdNameModel, IdNameModel[], bool, bool, long[])> GetWorkCenters(long[] workCenterIds)
  {
    var departmentOwnerMap = session.Query.All<DORSANEXDepartment>()
      .Select(x => new { x.Id, OwnerId = x.OwnerDepartment == null ? (long?)null : x.OwnerDepartment.Id })
      .ToArray()
      .ToDictionary(x => x.Id, x => x.OwnerId);

    return session.Query.All<Equipment>()
      .Where(x => workCenterIds.Contains(x.Id))
      .ToArray()
      .ToDictionary(x => x.Id, x => (
        new IdNameModel(x.Id, x.Name),
        x.Department == null ? null : new IdNameModel(x.Department.Id, x.Department.Name),
        x.EquipmentGroups.Select(g => new IdNameModel(g.Id, g.Name)).ToArray(),
        x.AllowMultiplePersonalShifts,
        x.AllowMultipleForemanShifts,
        x.Department == null ? Array.Empty<long>() : GetParentDepartmentIds(x.Department.Id, departmentOwnerMap)));
  }

  /// <summary>
  /// The jobs running on each work centre, production quantities with them.
  /// </summary>
  private Dictionary<long, List<WorkCenterCard.WorkCenterCardJobInfo>> GetJobs(long[] workCenterIds)
  {
    var jobs = session.Query.All<Job>()
      .Where(x => x.Status == JobStatus.Started)
      .Where(x => x.Equipment != null && workCenterIds.Contains(x.Equipment.Id))
      .OrderBy(x => x.ActualStart)
      .ToArray();

    return workCenterIds.Distinct().ToDictionary(id => id, id => jobs
      .Where(x => x.Equipment.Id == id)
      .Select(x => x is ProductionJob production
        ? new WorkCenterCard.WorkCenterCardJobInfo {
          Id = production.Id,
          Name = production.Name,
          ProductionType = production.ProductionType,
          Quantity = new WorkCenterCard.WorkCenterCardJobInfo.WorkCenterCardQuantityInfo {
            Planned = production.PlannedCount,
            Accepted = production.ActualQuantity.Accepted,
            Undefined = production.ActualQuantity.Undefined,
            Rejected = production.ActualQuantity.Rejected
          },
          MeasureUnit = production.ProductVersion?.Product.MeasureUnit?.Symbol
        }
        : new WorkCenterCard.WorkCenterCardJobInfo {
          Id = x.Id,
          Name = x.Name,
          ProductionType = ProductionType.Maintenance
        })
      .ToList());
  }

  /// <summary>
  /// Open tickets of each work centre; the important ones are those whose current stage is one of
  /// importantStageTypes.
  /// </summary>
  private Dictionary<long, ForemanTicketCountDto> GetTicketsCount(long[] workCenterIds)
  {
    var tickets = session.Query.All<Ticket>()
      .Where(x => x.EndDate == null)
      .Where(x => workCenterIds.Contains(x.Equipment.Id))
      .Select(x => new { WorkCenterId = x.Equipment.Id, StageType = x.CurrentStageRecord == null ? (TicketStageType?)null : x.CurrentStageRecord.StageType })
      .ToArray();

    return workCenterIds.Distinct().ToDictionary(id => id, id => new ForemanTicketCountDto {
      TicketsCount = tickets.Count(x => x.WorkCenterId == id),
      ImportantTicketsCount = tickets.Count(x => x.WorkCenterId == id && x.StageType != null && importantStageTypes.Contains(x.StageType.Value))
    });
  }

  /// <summary>
  /// The cards of the work centres. Downtimes are counted from the start of the foreman's own open
  /// shift on the work centre, or only the open ones when he has none there.
  /// </summary>
  private IEnumerable<WorkCenterCard> Get(long[] workCenterIds, string foremanSid)
  {
    var now = clock.Now;
    var workCenters = GetWorkCenters(workCenterIds);
    var ids = workCenters.Keys.ToArray();

    var foremanShifts = session.Query.All<ForemanShift>()
      .Where(x => x.End == null)
      .Where(x => ids.Contains(x.WorkCenter.Id))
      .Select(x => new {
        x.Id,
        WorkCenterId = x.WorkCenter.Id,
        x.Start,
        Foreman = new PersonnelWithPositionInfoDto { Id = x.Foreman.Id, SID = x.Foreman.SID, DisplayName = x.Foreman.DisplayName, PersonnelNumber = x.Foreman.PersonnelNumber, PositionName = x.Foreman.Position.Name }
      })
      .ToArray();

    var operatorShifts = session.Query.All<PersonalShift>()
      .Where(x => x.End == null)
      .Where(x => ids.Contains(x.Equipment.Id))
      .Select(x => new {
        x.Id,
        WorkCenterId = x.Equipment.Id,
        x.Start,
        Operator = new PersonnelWithPositionInfoDto { Id = x.Employee.Id, SID = x.Employee.SID, DisplayName = x.Employee.DisplayName, PersonnelNumber = x.Employee.PersonnelNumber, PositionName = x.Employee.Position.Name }
      })
      .ToArray();

    var machineStates = session.Query.All<EquipmentStateRecord>()
      .Where(x => x.EndDate == null)
      .Where(x => ids.Contains(x.Equipment.Id))
      .Select(x => new { WorkCenterId = x.Equipment.Id, x.Type, x.StartDate })
      .ToArray()
      .GroupBy(x => x.WorkCenterId)
      .ToDictionary(x => x.Key, x => x.OrderByDescending(s => s.StartDate).First().Type);

    var startByWorkCenter = ids.ToDictionary(id => id, id => foremanShifts
      .Where(x => x.WorkCenterId == id && x.Foreman.SID == foremanSid)
      .Select(x => (DateTimeOffset?)x.Start)
      .Min() ?? now);

    var jobs = GetJobs(ids);
    var ticketsCount = GetTicketsCount(ids);
    var downtimesCount = GetDowntimesCountForWorkCenters(startByWorkCenter);
    var requestsCount = GetRequestsCount(ids, foremanSid);

    return ids.Select(id => {
      var (workCenter, department, groups, allowMultiplePersonalShifts, allowMultipleForemanShifts, departmentIds) = workCenters[id];
      return new WorkCenterCard {
        WorkCenter = workCenter,
        Department = department,
        MachineState = machineStates.GetValueOrDefault(id),
        Groups = groups,
        Jobs = jobs[id],
        ForemanShifts = foremanShifts.Where(x => x.WorkCenterId == id)
          .Select(x => new WorkCenterCard.ForemanShiftInfo { Id = x.Id, Foreman = x.Foreman, Start = x.Start }).ToArray(),
        OperatorsShifts = operatorShifts.Where(x => x.WorkCenterId == id)
          .Select(x => new WorkCenterCard.OperatorPersonalShiftInfo { Id = x.Id, Operator = x.Operator, Start = x.Start }).ToArray(),
        Issues = new WorkCenterCard.IssuesInfo {
          TicketsCount = ticketsCount[id],
          DowntimesCount = downtimesCount[id],
          RequestsCount = requestsCount[id]
        },
        AllowMultiplePersonalShifts = allowMultiplePersonalShifts,
        AllowMultipleForemanShifts = allowMultipleForemanShifts,
        DepartmentIds = departmentIds
      };
    }).ToArray();
  }
}
