/*
 * Builds Gantt chart segments of equipment state records for several work centers over a time
 * window, with downtime reasons attached. GetEquipmentStatesAsync first loads each work center's
 * last event timestamp. It then streams each work center's records through
 * GetRecordsForWorkCenterAsync, which caps the window and any open record's end at that timestamp.
 * One more query fetches the downtime reasons for all collected record ids, and these are attached
 * to their segments before the list is sorted by start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

public class EquipmentStatesWithDowntimeInfoGanttDataSource(
  IDatabaseContext dbContext,
  IDateTimeOffsetProvider clock,
  IDowntimeReasonService downtimeReasonService,
  ILastEventTimestampService lastEventTimestampService)
{
  public async Task<List<EquipmentSummaryGanttSegment>> GetEquipmentStatesAsync(
    long[] workCenterIds,
    DateTimeOffset from,
    DateTimeOffset to,
    CancellationToken cancellationToken = default)
  {
    // All last event timestamps are loaded before any records are read; a null value means none is
    // known and leaves the window uncapped. A repeated work center id keeps one entry here, but
    // its records are collected once per occurrence.
    var lastEventTimestamps = new Dictionary<long, DateTimeOffset?>();
    foreach (var workCenterId in workCenterIds)
      lastEventTimestamps[workCenterId] = await lastEventTimestampService.GetLastEventTimestampOrDefaultAsync(workCenterId, cancellationToken);

    var result = new List<EquipmentSummaryGanttSegment>();

    foreach (var workCenterId in workCenterIds)
      await foreach (var record in GetRecordsForWorkCenterAsync(workCenterId,
                       from,
                       to,
                       lastEventTimestamps,
                       cancellationToken))
        result.Add(record);

    var equipmentStateRecordIds = result.Select(x => x.Id)
      .ToArray();

    // One query covers every collected record, so the reasons are grouped by record id here; a
    // segment with no reasons keeps its DowntimeInfo unset.
    var stateWithReasons = (await dbContext.Session.Query.All<DowntimeReason>()
        .Where(x => equipmentStateRecordIds.Contains(x.DowntimeInfo.Record.Id))
        .Select(x => new
                     {
                       RecordId = x.DowntimeInfo.Record.Id,
                       Reason = new EquipmentSummaryDowntimeReason
                       {
                         DowntimeReasonId = x.Id,
                         ReferenceBookReasonId = x.Reason.Id,
                         ReasonName = x.Reason.Name,
                         ReasonColor = x.Reason.Color,
                         Start = x.StartDate,
                         End = x.EndDate,
                         OperatorComment = x.OperatorComment
                       }
                     })
        .ToArrayAsync(cancellationToken))
      .GroupBy(x => x.RecordId)
      .ToDictionary(group => group.Key, group => group.Select(x => x.Reason).ToList());

    foreach (var segment in result)
      if (stateWithReasons.TryGetValue(segment.Id, out var reasons))
        segment.DowntimeInfo = new EquipmentSummaryDowntimeInfo { Reasons = reasons.OrderBy(x => x.Start).ToList() };

    // The sort mixes all work centers by start; segments with equal starts keep the order in which
    // they were collected.
    return result.OrderBy(s => s.Start).ToList();
  }

  private async IAsyncEnumerable<EquipmentSummaryGanttSegment> GetRecordsForWorkCenterAsync(
    long workCenterId,
    DateTimeOffset from,
    DateTimeOffset to,
    Dictionary<long, DateTimeOffset?> lastEventTimestamps,
    [EnumeratorCancellation] CancellationToken cancellationToken)
  {
    var lastEventTimestamp = lastEventTimestamps.TryGetValue(workCenterId,
      out var workCenterLastTimestamp)
      ? workCenterLastTimestamp
      : default;


    // Example: with to at 12:00 and a last event at 10:00, localTo is 10:00; a null or later last
    // event leaves to unchanged.
    var localTo = lastEventTimestamp is not null && lastEventTimestamp < to
      ? lastEventTimestamp.Value
      : to;

    // An empty window, or a last event at or before from, yields nothing for this work center, not
    // even the record that spans from.
    if (from >= localTo) yield break;

    // The latest record that began before from is yielded only while it is still open or ends
    // after from, so a state overlapping the window's start is shown. An open record takes the
    // last event timestamp as its end, which may be null.
    var previousRecord = await dbContext.Session.Query.All<EquipmentStateRecord>()
      .Where(x => x.Equipment.Id == workCenterId)
      .Where(x => x.StartDate < from)
      .OrderByDescending(x => x.StartDate)
      .Select(x => new EquipmentSummaryGanttSegment
                   {
                     Id = x.Id,
                     EquipmentId = x.Equipment.Id,
                     MachineStateType = x.Type,
                     Start = x.StartDate,
                     End = x.EndDate == null ? lastEventTimestamp : x.EndDate
                   })
      .FirstOrDefaultAsync(cancellationToken);

    if (previousRecord != null && (previousRecord.End is null || previousRecord.End > from))
      yield return previousRecord;

    // Records starting in [from, localTo); their ends are not clipped to the window.
    var equipmentStateRecordQuery = dbContext.Session.Query.All<EquipmentStateRecord>()
      .Where(x => x.Equipment.Id == workCenterId)
      .Where(x => from <= x.StartDate && x.StartDate < localTo)
      .OrderBy(x => x.StartDate)
      .Select(x => new EquipmentSummaryGanttSegment
                   {
                     Id = x.Id,
                     EquipmentId = x.Equipment.Id,
                     MachineStateType = x.Type,
                     Start = x.StartDate,
                     End = x.EndDate == null ? lastEventTimestamp : x.EndDate
                   })
      .AsAsyncEnumerable();

    await foreach (var record in equipmentStateRecordQuery.WithCancellation(cancellationToken)) yield return record;
  }

  private HashSet<MachineStateType> GetDowntimeClassifiedStates(long workCenterId)
  {
    return downtimeReasonService.GetDowntimeClassifiedStates(workCenterId)
      .ToHashSet();
  }
}
