/*
 * Records machine events about tool magazine places and active tools as time-bounded rows. When
 * the reported state changes, the open row is closed with the event timestamp and a new one is
 * opened. Process drives magazine events: it drops events that carry an error and enumerates
 * AddMagazineRecord, which builds per-equipment DTOs through ToMagazineRecords and then reuses or
 * replaces open MagazineRecord rows. For each resulting record it appends ToolParams,
 * ToolEdgeParams and ToolEdgeLife rows only when values differ from the latest stored ones. Edge
 * values are compared against cached latest snapshots, and every write removes the matching cache
 * key. AddActiveToolRecord handles active-tool events per channel in the same close-then-open way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;
using DORSANEX.Core.DO.Context;
using DORSANEX.ToolManagement.Domain;
using DORSANEX.ToolManagement.Dto;
using MagazineRecordDto = DORSANEX.ToolManagement.Dto.MagazineRecord;
using ToolEdgeLifeDto = DORSANEX.ToolManagement.Dto.ToolEdgeLife;
using ToolEdgeParamsDto = DORSANEX.ToolManagement.Dto.ToolEdgeParams;
using MagazineRecord = DORSANEX.ToolManagement.Domain.MagazineRecord;
using ToolEdgeLife = DORSANEX.ToolManagement.Domain.ToolEdgeLife;
using ToolEdgeParams = DORSANEX.ToolManagement.Domain.ToolEdgeParams;
using EquipmentToolData = DORSANEX.ToolManagement.Domain.EquipmentToolData;
using ToolGeneratedId = DORSANEX.ToolManagement.Domain.ToolGeneratedId;
using ActiveToolRecord = DORSANEX.ToolManagement.Domain.ActiveToolRecord;
using ToolType = DORSANEX.ToolManagement.Domain.ToolType;
using Tool = DORSANEX.ToolManagement.Domain.Tool;
using ToolParams = DORSANEX.ToolManagement.Domain.ToolParams;
using ToolEdgeParametersPreset = DORSANEX.ToolManagement.Domain.ToolEdgeParametersPreset;

namespace DORSANEX.ToolManagement.Core.Services;

// Данный класс хранит информацию об инструменте и его параметрах для привязки к конкретному станку.
public class ToolMachineDataService
{
    /// <summary>
    /// Session whose queries find existing rows and into which new entities are constructed.
    /// </summary>
    private readonly IDatabaseContext _dbContext;
    /// <summary>
    /// Holds the latest edge-params and edge-life DTOs, keyed by record id and edge number; an
    /// entry is removed whenever a newer row is written for that key.
    /// </summary>
    private readonly IMemoryCache _cache;
    /// <summary>
    /// Read through CurrentValue on every cache miss, so a changed CacheDuration applies to entries
    /// created after the change.
    /// </summary>
    private readonly IOptionsMonitor<ToolMachineDataSettings> _settings;

    public ToolMachineDataService(IDatabaseContext dbContext, IMemoryCache cache, IOptionsMonitor<ToolMachineDataSettings> settings)
    {
        _dbContext = dbContext;
        _cache = cache;
        _settings = settings;
    }

    // Получить ID инструмента по стратегии
    private string GetToolIdent(string toolIdent, ToolIdStrategyType toolIdStrategyType, string toolIdPrefix)
    {
        // An empty identifier short-circuits before the strategy is checked. For GeneratedID with
        // prefix "T-" and ident "100", the lookup value is "T-100"; RFID uses the ident unchanged;
        // Unset or any other strategy yields an empty string, which callers treat as no tool
        // instance.
        if (string.IsNullOrEmpty(toolIdent))
            return string.Empty;

        return toolIdStrategyType switch
        {
            ToolIdStrategyType.RFID => toolIdent,
            ToolIdStrategyType.GeneratedID => toolIdPrefix + toolIdent,
            ToolIdStrategyType.Unset => string.Empty,
            _ => string.Empty
        };
    }

    // Конвертировать в удобочитаемый формат для внутреннего использования
    private IEnumerable<MagazineRecordDto> ToMagazineRecords(MagazinePlaceEventInfo magazinePlaceEventInfo)
    {
        // Lazy iterator: one DTO per equipment id in the event, produced only as the caller
        // enumerates.
        foreach (var equipmentId in magazinePlaceEventInfo.EquipmentIds)
        {
            var ett = _dbContext.Session.Query.All<EquipmentToolData>()
                .FirstOrDefault(x => x.EquipmentId == equipmentId);

            // Equipment without tool data gets a new EquipmentToolData created in the session, so
            // every yielded DTO has an EquipmentToolDataId; merely enumerating has this side
            // effect.
            if (ett is null)
                ett = new EquipmentToolData(_dbContext.Session)
                {
                    EquipmentId = equipmentId
                };

            // The DTO's ToolId keeps the raw ident; the strategy-resolved value is used only to
            // find the generated id.
            var tIdent = GetToolIdent(magazinePlaceEventInfo.ToolIdent, ett.ToolIdStrategy, ett.ToolIdPrefix);

            ToolGeneratedId? toolGeneratedId = null;
            // When no generated id matches, ToolTypeId and ToolInstanceId stay null.
            if (!string.IsNullOrEmpty(tIdent))
                toolGeneratedId = _dbContext.Session.Query.All<ToolGeneratedId>()
                    .FirstOrDefault(x => x.Value == tIdent);

            yield return new MagazineRecordDto
            {
                EquipmentToolDataId = ett.Id,
                MagazineNumber = magazinePlaceEventInfo.MagazineNumber,
                PlaceNumber = magazinePlaceEventInfo.PlaceNumber,
                ToolNumber = magazinePlaceEventInfo.ToolNumber,
                ToolId = magazinePlaceEventInfo.ToolIdent,
                ToolTypeId = toolGeneratedId?.Tool.ToolType.Id,
                ToolInstanceId = toolGeneratedId?.Tool.Id
            };
        }
    }

    public void AddActiveToolRecord(ActiveToolEventInfo activeToolEventInfo)
    {
        // Each equipment id is handled independently; the open record for a channel is the one
        // with no EndDate.
        foreach (var equipmentId in activeToolEventInfo.EquipmentIds)
        {
            // SingleOrDefault throws if more than one open record exists for the same channel and
            // equipment.
            var activeToolRecord = _dbContext.Session.Query.All<ActiveToolRecord>()
                .Where(x => activeToolEventInfo.Number == x.ChannelNumber
                            && equipmentId == x.EquipmentId
                            && x.EndDate == null).SingleOrDefault();

            // The same ident and tool number as the open record means nothing changed, so the
            // record stays open and no row is added.
            if (activeToolRecord is { } item && item.ToolId == activeToolEventInfo.Ident &&
                item.ToolNumber == activeToolEventInfo.TNum)
                continue;

            // Any change closes the current record at the event timestamp. Tool number 0 with an
            // empty ident is then taken as an empty channel, so no replacement is opened.
            if (activeToolRecord is not null)
                activeToolRecord.EndDate = activeToolEventInfo.TimeStamp;

            // Добавили новый актив
            if (activeToolEventInfo.TNum == 0 && string.IsNullOrEmpty(activeToolEventInfo.Ident))
                continue;

            // Unlike ToMagazineRecords, missing equipment data is not created here; the Unset
            // fallback makes GetToolIdent return empty, so no tool instance is linked.
            var ett = _dbContext.Session.Query.All<EquipmentToolData>()
                .FirstOrDefault(x => x.EquipmentId == equipmentId);

            var tIdent = GetToolIdent(activeToolEventInfo.Ident, ett?.ToolIdStrategy ?? ToolIdStrategyType.Unset,
                ett?.ToolIdPrefix ?? string.Empty);

            ToolGeneratedId? toolGeneratedId = null;
            if (!string.IsNullOrEmpty(tIdent))
                toolGeneratedId = _dbContext.Session.Query.All<ToolGeneratedId>()
                    .FirstOrDefault(x => x.Value == tIdent);

            // New open record starting at the event timestamp; ToolInstance is null when the ident
            // did not resolve.
            var ar = new ActiveToolRecord(_dbContext.Session)
            {
                EquipmentId = equipmentId,
                ChannelNumber = activeToolEventInfo.Number,
                StartDate = activeToolEventInfo.TimeStamp,
                ToolNumber = activeToolEventInfo.TNum,
                ToolId = activeToolEventInfo.Ident,
                ToolInstance = toolGeneratedId?.Tool,
            };
        }
    }
    public void Process(MagazinePlaceEventInfo magazinePlaceEvent)
    {
        // Events carrying error text are ignored entirely, so no open records are closed or
        // created for them.
        if(!string.IsNullOrEmpty(magazinePlaceEvent.Error)) return;

        // AddMagazineRecord is a lazy iterator, so its record closing and creation run only as
        // this loop enumerates it. It yields the reused open records and the ones it creates.
        var magazineRecords = AddMagazineRecord(magazinePlaceEvent);
        // Each record, reused or new, has its state and edge rows checked against the latest
        // stored values.
        foreach (var magazineRecord in magazineRecords)
        {
            AddToolParams(magazinePlaceEvent, magazineRecord);
            AddEdgeParamsLives(magazinePlaceEvent, magazineRecord);
        }
    }
    public IEnumerable<MagazineRecord> AddMagazineRecord(MagazinePlaceEventInfo magazinePlaceEvent)
    {
        // Достали массив MagazineRecord
        foreach (var magazineRecord in ToMagazineRecords(magazinePlaceEvent))  
        {
            // The event timestamp becomes the start of any new record and the end of any replaced
            // one.
            magazineRecord.StartDate = magazinePlaceEvent.TimeStamp;

            // All open records at this equipment, magazine and place, whatever tool they hold.
            MagazineRecord?[] findMagazineRecords = _dbContext.Session.Query.All<MagazineRecord>().Where(x =>
                 x.EquipmentToolData.Id == magazineRecord.EquipmentToolDataId &&
                 x.MagazineNumber == magazineRecord.MagazineNumber &&
                 x.PlaceNumber == magazineRecord.PlaceNumber &&
                 x.EndDate == null).ToArray();
            var createNew = true;
            // Open records that differ in tool number, ident, instance or type are closed, and
            // matching ones are yielded again. Example: place 5 has an open record for tool 12 and
            // the event reports tool 14, so that record is closed and a new one for tool 14 is
            // created and yielded.
            foreach (var emRecord in findMagazineRecords)
            {
                if (!IsSameMagazineRecord(magazineRecord, emRecord!))
                    emRecord!.EndDate = magazinePlaceEvent.TimeStamp;
                else
                {
                    createNew = false;
                    yield return emRecord;
                }
            }

            // A match means the place is unchanged, so no new record is made.
            if (!createNew) continue;

            // Equipment data, tool type and tool instance are loaded by the DTO's ids; type and
            // instance stay null when the ident did not resolve.
            var magazineRecordEntry = new MagazineRecord(_dbContext.Session)
            {
                EquipmentToolData = _dbContext.Session.Query.Single<EquipmentToolData>(magazineRecord.EquipmentToolDataId),
                StartDate = magazineRecord.StartDate,
                MagazineNumber = magazineRecord.MagazineNumber,
                PlaceNumber = magazineRecord.PlaceNumber,
                ToolNumber = magazineRecord.ToolNumber,
                ToolId = magazineRecord.ToolId,
                ToolType = magazineRecord.ToolTypeId is not null
                    ? _dbContext.Session.Query.Single<ToolType>(magazineRecord.ToolTypeId)
                    : null,
                ToolInstance = magazineRecord.ToolInstanceId.HasValue
                    ? _dbContext.Session.Query.Single<Tool>(magazineRecord.ToolInstanceId)
                    : null
            };
            yield return magazineRecordEntry;
        }
    }

    /// <summary>
    /// Equality over identity fields only; StartDate and EndDate are not compared, so an open
    /// record holding the same tool counts as the same.
    /// </summary>
    private static bool IsSameMagazineRecord(MagazineRecordDto left, MagazineRecord right) =>
        left.EquipmentToolDataId == right.EquipmentToolData.Id
        && left.PlaceNumber == right.PlaceNumber
        && left.MagazineNumber == right.MagazineNumber
        && left.ToolNumber == right.ToolNumber
        && left.ToolId == right.ToolId
        && left.ToolInstanceId == right.ToolInstance?.Id
        && left.ToolTypeId == right.ToolType?.Id;

    private void AddToolParams(MagazinePlaceEventInfo magazinePlaceEvent, MagazineRecord magazineRecord)
    {
        // Latest ToolParams row for this record, by Timestamp.
        var toolParams = _dbContext.Session.Query.All<ToolParams>()
            .Where(x => x.MagazineRecord == magazineRecord).OrderByDescending(x => x.Timestamp).FirstOrDefault();

        // Appends a row only on first sight or on a state change: states A, A, B over three events
        // give two rows, A then B.
        if (toolParams is null || toolParams.State != magazinePlaceEvent.State)
            toolParams = new ToolParams(_dbContext.Session)
            {
                MagazineRecord = magazineRecord,
                Timestamp = magazinePlaceEvent.TimeStamp,
                State = magazinePlaceEvent.State
            };
    }

    private void AddEdgeParamsLives(MagazinePlaceEventInfo magazinePlaceEvent, MagazineRecord magazineRecord)
    {
        // The equipment data decides whether edge rows are linked to a parameters preset.
        var equipmentPreset = magazineRecord.EquipmentToolData;

        foreach (var edge in magazinePlaceEvent.Edges)
        {
            // Compared against the cached latest snapshot, which may be up to CacheDuration old
            // unless a write through this service invalidated it.
            var edgeParams = GetLastToolEdgeParams(magazineRecord.Id, edge.Number);

            if (edgeParams == null || edgeParams.EdgeType != edge.Type ||
                edgeParams.Parameters != edge.Parameters)
            {
                // The preset entry is found by edge type among the equipment's preset entries. It
                // is null when the equipment has no preset or no entry matches, and
                // SingleOrDefault throws on more than one match.
                var edgeParamsPreset = equipmentPreset.ToolEdgeTypesPreset is null
                    ? null
                    : _dbContext.Session.Query.All<ToolEdgeParametersPreset>().Where(x =>
                        x.Owner == equipmentPreset.ToolEdgeTypesPreset && x.EdgeType == edge.Type).SingleOrDefault();

                _ = new ToolEdgeParams(_dbContext.Session)
                {
                    MagazineRecord = magazineRecord,
                    EdgeNumber = edge.Number,
                    EdgeType = (long)edge.Type,
                    Parameters = edge.Parameters,
                    Timestamp = magazinePlaceEvent.TimeStamp,
                    ToolEdgeParametersPreset = edgeParamsPreset
                };
                // Removing the key makes the next GetLastToolEdgeParams call query the new row
                // instead of reusing the stale snapshot.
                _cache.Remove(GetToolEdgeParamsKey(magazineRecord.Id, edge.Number));
            }

            // Each monitoring type of an edge is tracked as its own series of life rows.
            foreach (var monitoringType in edge.Monitoring)
            {
                var toolEdgeLife = GetCurrentEdgeLife(magazineRecord.Id, edge.Number, monitoringType.Type);

                // A new life row is added when any of Remaining, PreWarning or Desired differs
                // from the latest one. For example, Remaining going from 50 to 48 adds a row,
                // while an unchanged report does not.
                if (toolEdgeLife == null || toolEdgeLife.Remaining != monitoringType.Remaining ||
                    toolEdgeLife.PreWarning != monitoringType.PreWarning ||
                    toolEdgeLife.Desired != monitoringType.Desired)
                {
                    _ = new ToolEdgeLife(_dbContext.Session)
                    {
                        MagazineRecord = magazineRecord,
                        EdgeNumber = edge.Number,
                        MonitoringType = monitoringType.Type,
                        Timestamp = magazinePlaceEvent.TimeStamp,
                        PreWarning = monitoringType.PreWarning,
                        Remaining = monitoringType.Remaining,
                        Desired = monitoringType.Desired
                    };
                    // Same invalidation as for edge params, per monitoring type.
                    _cache.Remove(GetToolEdgeLifeKey(magazineRecord.Id, edge.Number, monitoringType.Type));
                }
            }
        }
    }

    private static string GetToolEdgeLifeKey(long magazineRecordId, int edgeNumber, ToolMonitoringType type)
    {
        // For record 42 and edge 3 this is "42-3-" followed by the monitoring type's text; the
        // third segment keeps these keys apart from edge-params keys in the shared cache.
        return $"{magazineRecordId}-{edgeNumber}-{type}";
    }

    private static string GetToolEdgeParamsKey(long magazineRecordId, int edgeNumber)
    {
        // For example, "42-3" for record 42 and edge 3.
        return $"{magazineRecordId}-{edgeNumber}";
    }

    private ToolEdgeLifeDto? GetCurrentEdgeLife(long magazineRecordId, int edgeNumber, ToolMonitoringType type)
    {
        // The latest entry is served from the cache for CacheDuration, or until a row is written,
        // and a null result (no row yet) is cached as well.
        return _cache.GetOrCreate(GetToolEdgeLifeKey(magazineRecordId, edgeNumber, type), c =>
        {
            c.AbsoluteExpirationRelativeToNow = _settings.CurrentValue.CacheDuration;
            // Projected to a DTO so the cache holds plain fields rather than a session entity;
            // FirstOrDefault after the descending sort gives the newest row by Timestamp.
            return _dbContext.Session.Query.All<ToolEdgeLife>()
                .Where(x => x.MagazineRecord.Id == magazineRecordId && 
                            x.EdgeNumber == edgeNumber && 
                            x.MonitoringType == type)
                .OrderByDescending(el => el.Timestamp)
                .Select(x => new ToolEdgeLifeDto()
                {
                    Id = x.Id,
                    Timestamp = x.Timestamp,
                    EdgeNumber = x.EdgeNumber,
                    MagazineRecordId = x.MagazineRecord.Id,
                    MonitoringType = x.MonitoringType,
                    Desired = x.Desired,
                    PreWarning = x.PreWarning,
                    Remaining = x.Remaining
                })
                .FirstOrDefault();
        });
    }

    private ToolEdgeParamsDto? GetLastToolEdgeParams(long magazineRecordId, int edgeNumber)
    {
        // Same caching as edge life.
        return _cache.GetOrCreate(GetToolEdgeParamsKey(magazineRecordId, edgeNumber), c =>
        {
            c.AbsoluteExpirationRelativeToNow = _settings.CurrentValue.CacheDuration;
            // Newest params row for the edge, projected in the same way as the edge life query;
            // AddEdgeParamsLives compares its EdgeType and Parameters with the event.
            return _dbContext.Session.Query.All<ToolEdgeParams>()
                .Where(x => x.MagazineRecord.Id == magazineRecordId && x.EdgeNumber == edgeNumber)
                .OrderByDescending(el => el.Timestamp)
                .Select(x => new ToolEdgeParamsDto()
                {
                    Id = x.Id,
                    Timestamp = x.Timestamp,
                    EdgeNumber = x.EdgeNumber,
                    EdgeType = x.EdgeType,
                    MagazineRecordId = x.MagazineRecord.Id,
                    Parameters = x.Parameters,
                    ToolEdgeParametersPresetId = x.ToolEdgeParametersPreset.Id
                })
                .FirstOrDefault();
        });
    }
}
