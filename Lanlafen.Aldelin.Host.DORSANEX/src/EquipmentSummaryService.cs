/*
 * Builds per-equipment lists of machine state records joined with their downtime info and reasons,
 * limited to equipment that the equipment data service reports as available. The manual-grouping
 * method loads one flat, sorted join of records, downtime info and reasons. It then walks that
 * join once, folding rows of the same record into one model and merging short downtimes into the
 * preceding kept record of that equipment. The other methods delegate to a supplied record context
 * and a mapper, or read the open record of each equipment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public partial class EquipmentSummaryService
  {
    private static readonly MachineStateType[] MachineStatePriority = new[]
    {
      MachineStateType.SwitchedOff,
      MachineStateType.EmergencyStop,
      MachineStateType.SwitchedOn,
      MachineStateType.Undefined,
      MachineStateType.Adjustment,
      MachineStateType.Production
    };

    #region Private

    readonly IDowntimeReasonService downtimeReasonService;
    readonly IDowntimeReasonDataMapper downtimeReasonDataMapper;
    readonly IEquipmentDataService equipmentDataService;

    #endregion Private

    #region Public

    public Dictionary<long, List<EquipmentStateWithDowntimeInfoRecordModel>> GetModelsWithDowntimeInfoWithoutCacheManualGrouping(
      long[] equipmentIds, DateTimeOffset dateFrom, DateTimeOffset dateUntil,
      MachineStateType[] filteredTypes = null,
      bool truncateRecordsAndReasons = true,
      bool ignoreShortDowntimes = false,
      TimeSpan? shortDowntimeDuration = null)
    {
      // Short downtimes are merged only when the flag is set and a positive duration is given;
      // otherwise zero is passed to IsShortDowntime.
      var shortDowntimeDurationValue = TimeSpan.Zero;
      if (ignoreShortDowntimes && shortDowntimeDuration is not null && shortDowntimeDuration > TimeSpan.Zero)
        shortDowntimeDurationValue = shortDowntimeDuration.Value;

      // Replaces the requested ids with the available subset, so unavailable equipment never
      // appears in the result.
      equipmentIds = equipmentDataService.GetAvailableEquipments(equipmentIds)
        .Select(equipment => equipment.Id)
        .ToArray();

      // Reference reasons keyed by id, looked up for each reason row below; ToDictionary throws if
      // Get yields a duplicate id.
      var dictReferenceBookReasonsOfDowntime =
        downtimeReasonService.Get()
          .ToDictionary(downtimeReason => downtimeReason.Id, downtimeReason => downtimeReason);

      var queryableEquipmentStateRecords =
        Query.All<EquipmentStateRecord>()
          .Where(
            record =>
              equipmentIds.Contains(record.Equipment.Id) &&
              record.StartDate < dateUntil &&
              (record.EndDate == null || record.EndDate > dateFrom));

      // A null or empty filter keeps every state type.
      if (filteredTypes != null && filteredTypes.Any())
      {
        queryableEquipmentStateRecords =
          queryableEquipmentStateRecords.Where(record => filteredTypes.Contains(record.Type));
      }

      // The left joins keep records that have no downtime info or no reasons, so such records
      // still produce a row.
      var queryableEquipmentStateRecordsJoinedWithDowntimeInfo =
        queryableEquipmentStateRecords.LeftJoin(Query.All<DowntimeInfo>(),
          (left) => left,
          (right) => right.Record,
          (left, right) => new { EquipmentStateRecord = left, DowntimeInfo = right });

      var joinedWithDowntimeReason =
        queryableEquipmentStateRecordsJoinedWithDowntimeInfo
          .LeftJoin(Query.All<DowntimeReason>().Where(c => c.DowntimeInfo != null),
            (left) => left.DowntimeInfo,
            (right) => right.DowntimeInfo,
            (left, right) => new
            {
              EquipmentId = left.EquipmentStateRecord.Equipment.Id,
              EquipmentStateRecordId = left.EquipmentStateRecord.Id,
              left.EquipmentStateRecord,
              left.DowntimeInfo,
              Downtime = right,
              DowntimeReasonId = right.Reason.Id
            })
          .OrderBy(item => item.EquipmentId)
          .ThenBy(c => c.EquipmentStateRecord.StartDate)
          .ToList();

      var modelsDictionary = new Dictionary<long, List<EquipmentStateWithDowntimeInfoRecordModel>>();
      // With no rows, return the empty dictionary instead of processing only the sentinel.
      if (!joinedWithDowntimeReason.Any())
        return modelsDictionary;

      // Sentinel row: its id of -1 differs from the last real record, which forces that record to
      // be flushed, and its null record then triggers the break before a model is built from it.
      joinedWithDowntimeReason.Add(new
      {
        EquipmentId = -1L,
        EquipmentStateRecordId = -1L,
        EquipmentStateRecord = (EquipmentStateRecord)null,
        DowntimeInfo = (DowntimeInfo)null,
        Downtime = (DowntimeReason)null,
        DowntimeReasonId = -1L
      });

      // currentModel is the record being assembled; previousModelWithoutShortDowntime is the last
      // record added to the result, which absorbs any short downtimes that follow it.
      EquipmentStateWithDowntimeInfoRecordModel currentModel = null;
      EquipmentStateWithDowntimeInfoRecordModel previousModelWithoutShortDowntime = null;

      foreach (var r in joinedWithDowntimeReason)
      {
        // A change of record id means currentModel is complete, so this grouping relies on the
        // sort order above.
        if (currentModel != null && currentModel.Id != r.EquipmentStateRecordId)
        {
          if (downtimeReasonService.IsShortDowntime(currentModel.EquipmentId, currentModel, ignoreShortDowntimes, shortDowntimeDurationValue))
          {
            // A short record is merged only into a kept record of the same equipment, so a short
            // first record of an equipment is dropped. For example, a kept record from 08:00 to
            // 08:30 followed by a short one from 08:30 to 08:32 ends at 08:32.
            if (previousModelWithoutShortDowntime != null && previousModelWithoutShortDowntime.EquipmentId == currentModel.EquipmentId)
            {
              previousModelWithoutShortDowntime.SetEndDate(currentModel.EndDate);

              // Truncated again because the extended end date may now pass dateUntil.
              if (truncateRecordsAndReasons)
                previousModelWithoutShortDowntime.Truncate(dateFrom, dateUntil);
            }
          }
          else
          {
            if (truncateRecordsAndReasons)
              currentModel.Truncate(dateFrom, dateUntil);

            if (!modelsDictionary.TryGetValue(currentModel.EquipmentId, out var collection))
            {
              collection = new List<EquipmentStateWithDowntimeInfoRecordModel>();
              modelsDictionary.Add(currentModel.EquipmentId, collection);
            }
            collection.Add(currentModel);
            previousModelWithoutShortDowntime = currentModel;
          }

          // Only the sentinel has a null record, so this stops the loop after the final flush.
          if (r.EquipmentStateRecord == null)
            break;
        }

        // The first row of a record builds its model; later rows of the same record only add
        // reasons.
        if (currentModel == null || currentModel.Id != r.EquipmentStateRecordId)
        {
          var recordModel = new EquipmentStateRecordModel(r.EquipmentStateRecord, r.EquipmentId);
          var DowntimeInfoModel = r.DowntimeInfo == null ? null : new DowntimeInfoModel(r.DowntimeInfo, recordModel, new List<DowntimeReasonModel>());
          currentModel = new EquipmentStateWithDowntimeInfoRecordModel(recordModel, DowntimeInfoModel);
        }

        // Rows without a reason, or records without downtime info, add nothing here.
        if (currentModel.DowntimeInfo != null && r.Downtime != null)
        {
          ReferenceBookReasonsOfDowntimeData referenceBookReasonsOfDowntime;
          // A reason id missing from the reference book leaves the default value.
          dictReferenceBookReasonsOfDowntime.TryGetValue(r.DowntimeReasonId, out referenceBookReasonsOfDowntime);

          var downtimeReasonModel = new DowntimeReasonModel(r.Downtime, referenceBookReasonsOfDowntime);

          currentModel.DowntimeInfo.Reasons.Add(downtimeReasonModel);
        }
      }
      return modelsDictionary;
    }

    /// <summary>
    /// Returns an empty list for unavailable equipment; otherwise records come from the caller's
    /// context, with both bounds converted to local time.
    /// </summary>
    public List<EquipmentStateWithDowntimeInfoRecordModel> GetModelsWithDowntimeInfo(long equipmentId, DateTimeOffset dateFrom, DateTimeOffset dateUntil, EquipmentStateRecordContext context)
    {
      var result = new List<EquipmentStateWithDowntimeInfoRecordModel>();

      if (equipmentDataService.IsAvailableEquipment(equipmentId))
      {
        var records = context.GetModelRecords(equipmentId, dateFrom.LocalDateTime, dateUntil.LocalDateTime);
        result.AddRange(downtimeReasonDataMapper.GetModelsWithDowntimeInfo(records));
      }

      return result;
    }


    /// <summary>
    /// Open records (null EndDate) give the current state; equipment without one is absent from the
    /// result.
    /// </summary>
    public (long EquipmentId, MachineStateType Type)[] GetCurrentStateType(long[] equipmentIds)
    {
      equipmentIds = equipmentDataService.GetAvailableEquipments(equipmentIds)
        .Select(eq => eq.Id)
        .ToArray();

      var stateRecords = Query.All<EquipmentStateRecord>()
        .Where(record => record.EndDate == null && equipmentIds.Contains(record.Equipment.Id))
        .Select(record => new { EquipmentId = record.Equipment.Id, record.Type })
        .ToArray()
        .GroupBy(record => record.EquipmentId);

      // If an equipment has several open records, First takes one of them; the query sets no
      // order.
      var result = stateRecords.Select(eqRecords => (eqRecords.Key, eqRecords.First().Type))
        .ToArray();

      return result;
    }
    #endregion Public

    #region Constructors
    public EquipmentSummaryService(
      IDowntimeReasonService downtimeReasonService,
      IDowntimeReasonDataMapper downtimeReasonDataMapper,
      IEquipmentDataService equipmentDataService)
    {
      this.downtimeReasonService = downtimeReasonService;
      this.downtimeReasonDataMapper = downtimeReasonDataMapper;
      this.equipmentDataService = equipmentDataService;
    }
    #endregion Constructors
  }
}
