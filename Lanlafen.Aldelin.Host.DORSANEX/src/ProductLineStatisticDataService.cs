/*
 * Builds per-lot statistics for an assembly line from the indicator history of its equipment. For
 * each station, GetLineStatisticByPeriod reads the enabled, idle, transport-code, serial, model,
 * pallet and batch periods over the requested range widened by seven days on each side, and merges
 * them into one time-ordered heap per station. SplitToPallets then follows each transport code and
 * serial from station to station to form pallets, and MergePallets joins fragments that belong to
 * the same pallet. GetResultStat turns each pallet that overlaps the range into a
 * ProductLineStatisticModel with per-station times and extra indicator values, then assigns lot
 * statuses by walking the lots from newest to oldest. Every public method calls
 * GetLineStatisticByPeriod and then filters its output, counts it by status or product, or derives
 * time assessments from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using System.Reactive;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Keeps no per-call state in fields: each call builds its own dictionaries and lists from fresh
/// indicator queries, and fields only hold the injected services and fixed keys.
/// </summary>
public class ProductLineStatisticDataService
{
    private readonly IEquipmentDataService equipmentDataService;
    /// <summary>
    /// Read only in GetTimeAssessment, to look up product names by model code.
    /// </summary>
    private readonly IDatabaseContext dbContext;
    /// <summary>
    /// Resolves an (equipment, state, field) triple to an indicator in GetIndicator; a null result
    /// means that indicator is not configured for the equipment.
    /// </summary>
    private readonly IIndicatorDataService indicatorDataService;
    /// <summary>
    /// Source of the period data for every indicator query, including the extra look-ahead queries
    /// made while assigning lot status.
    /// </summary>
    private readonly IIndicatorContext indicatorContext;
    /// <summary>
    /// Keys under which each indicator's value is stored in a PeriodContext, both when it is
    /// queried and attached and when SplitToPallets reads it back. Both sides must use the same
    /// key.
    /// </summary>
    private string transportIdent = "transportCode";
    private string modelIdent = "model";
    private string numberIdent = "number";
    private string palletIdent = "pallet";
    private string batchIdent = "batch";
    private string enabledIdent = "enabled";
    private string idleIdent = "idle";
    /// <summary>
    /// Queries reach this far before the start and after the end of the requested range, so that
    /// lots crossing a range boundary are read in full. The GetResultStat overlap check then drops
    /// pallets lying wholly outside the range.
    /// </summary>
    private TimeSpan historyDeep = TimeSpan.FromDays(7);

    /// <summary>
    /// Dependencies are only stored here; nothing is queried until a public method runs.
    /// </summary>
    public ProductLineStatisticDataService(IDatabaseContext dbContext, IEquipmentDataService equipmentDataService, IIndicatorContext indicatorContext, IIndicatorDataService indicatorDataService)
    {
        this.dbContext = dbContext;
        this.equipmentDataService = equipmentDataService;
        this.indicatorContext = indicatorContext;
        this.indicatorDataService = indicatorDataService;
    }

    public ProductLineStatisticModel[] GetLineStatistic(
        long[] equipmentIds,
        DateTimeOffset startDate,
        DateTimeOffset endDate,
        ProductLineLotStatus[] statuses,
        IndicatorNamesInfo[] additionalIndicators = null,
        CancellationToken cancellationToken = default)
    {
        // Caller indicators come first, followed by the SAP-number and serial-number indicators
        // under their display names. Those names become context keys through a ToDictionary in
        // GetLineStatisticByPeriod, so a caller indicator with the same Name makes that call throw
        // ArgumentException.
        var indicators = (additionalIndicators ?? Array.Empty<IndicatorNamesInfo>()).Concat(
            [
                new IndicatorNamesInfo()
                {
                    StateName = Constants.LineStatStateName,
                    StateFieldName = "SapNumber",
                    Name = "Номер SAP"
                },
                new IndicatorNamesInfo()
                {
                    StateName = Constants.LineStatStateName,
                    StateFieldName = Constants.SerialNumberStateFieldName,
                    Name = "Серийный номер"
                }
            ]).ToArray();

        // Unlike the total and time methods, this passes the caller's status filter through, so
        // filtering happens inside GetResultStat after statuses are assigned.
        return GetLineStatisticByPeriod(equipmentIds, startDate, endDate, statuses, indicators, cancellationToken);
    }

    public ProductLineTotalStatisticModel GetLineTotalStatistic(long[] equipmentIds, DateTimeOffset startDate, DateTimeOffset endDate, CancellationToken cancellationToken = default)
    {
        // A null status filter returns every lot, and no extra indicators are read, because only
        // the status and repeat flags are needed here.
        var lineStatistics = GetLineStatisticByPeriod(equipmentIds, startDate, endDate, null, [], cancellationToken);

        // Lots with HasSecondRun are skipped, so a repeated model and serial is counted once, by
        // its latest run. For example, runs at 08:00 and 09:00 of the same engine give one count,
        // with the 09:00 status.
        var statuses = lineStatistics
            .Where(d => !d.HasSecondRun)
            .GroupBy(d => d.LotStatus)
            .ToDictionary(gr => gr.Key, gr => gr.Count());

        // AppendAbsent receives every status, and the indexers below read four of them, which the
        // grouping alone may lack when no lot has that status.
        statuses.AppendAbsent(ProductLineLotStatuses);

        // GetFinalStatus never assigns SecondRun, and nothing here produces a Scheduled count, so
        // Scheduled is always zero.
        return new ProductLineTotalStatisticModel()
        {
            Completed = statuses[ProductLineLotStatus.Completed],
            Empty = statuses[ProductLineLotStatus.Empty],
            Failed = statuses[ProductLineLotStatus.Failed],
            Processing = statuses[ProductLineLotStatus.Processing],
            Scheduled = 0
        };
    }

    public ProductLineTotalStatisticByProductModel[] GetLineTotalStatisticByProducts(long[] equipmentIds, DateTimeOffset startDate, DateTimeOffset endDate, long[] shiftIds = null, CancellationToken cancellationToken = default)
    {
        shiftIds = shiftIds ?? Array.Empty<long>();

        // Uses the same full-period lot list as GetLineTotalStatistic; shiftIds plays no part in
        // the result.
        var lineStatistics = GetLineStatisticByPeriod(equipmentIds, startDate, endDate, null, [], cancellationToken);

        // Outer key is the transport code, which is upper-cased and "" when absent, so lots
        // without a code share one group; the inner dictionary counts statuses per code, again
        // ignoring lots that run again later.
        var statuses = lineStatistics
            .Where(d => !d.HasSecondRun)
            .GroupBy(d => d.TransportCode)
            .ToDictionary(
                gr => gr.Key,
                gr => gr.GroupBy(g => g.LotStatus).ToDictionary(g => g.Key, g => g.Count())
            );

        // Each per-code dictionary needs every status the indexers below read, since a code may
        // have lots in only some statuses.
        foreach (var statusSet in statuses.Values)
        {
            statusSet.AppendAbsent(ProductLineLotStatuses);
        }

        // The transport code serves as both Code and Name, so the ordering is by code.
        return statuses
            .Select(d => new ProductLineTotalStatisticByProductModel()
            {
                Code = d.Key,
                Name = d.Key,
                Completed = d.Value[ProductLineLotStatus.Completed],
                Empty = d.Value[ProductLineLotStatus.Empty],
                Failed = d.Value[ProductLineLotStatus.Failed],
                Processing = d.Value[ProductLineLotStatus.Processing],
                Scheduled = 0
            })
            .OrderBy(d => d.Name)
            .ToArray();
    }

    /// <summary>
    /// Time assessment per product (lot model) over the finished lots of the period: each station's
    /// min, average and max duration with the expected (median) one; the line time is the lots' average
    /// total duration, the technology time the sum of the stations' expected durations.
    /// </summary>
    public TimeAssessmentModel[] GetTimeAssessment(long[] equipmentIds, DateTimeOffset startDate, DateTimeOffset endDate, CancellationToken cancellationToken = default)
    {
        // EndTime is never null for lots from GetResultStat, so the filter that matters is a
        // non-empty model; lots without a model cannot be grouped by product.
        var lots = GetLineStatisticByPeriod(equipmentIds, startDate, endDate, null, [], cancellationToken)
            .Where(lot => lot.EndTime != null && !string.IsNullOrEmpty(lot.Model))
            .ToArray();
        // Distinct model codes drive a single reference-book query instead of one query per
        // product.
        var models = lots.Select(lot => lot.Model).Distinct().ToArray();
        // Only code and name are pulled from the database. A code listed more than once in the
        // reference book keeps its first name, and a code missing from the book gives a null
        // ProductName below.
        var productNames = dbContext.Session.Query.All<ReferenceBookOfProducts>()
            .Where(p => models.Contains(p.Code))
            .Select(p => new { p.Code, p.Name })
            .ToArray()
            .GroupBy(p => p.Code)
            .ToDictionary(g => g.Key, g => g.First().Name);

        return lots.GroupBy(lot => lot.Model).Select(group =>
        {
            // Cancellation is checked once per product group, so a large period can still be
            // stopped between products.
            cancellationToken.ThrowIfCancellationRequested();
            // Only visits with a recorded end and not flagged IsOutOfPeriod count. Visits are
            // grouped by equipment Id, so one station's times from all lots of this model are
            // pooled.
            var equipmentTimes = group
                .SelectMany(lot => lot.EquipmentTimes ?? [])
                .Where(time => time.Value.End != null && !time.Value.IsOutOfPeriod)
                .GroupBy(time => time.Key.Id)
                .Select(times =>
                {
                    // Durations come from GetResultStat already rounded to whole seconds; sorting
                    // lets the median, minimum and maximum be read by index.
                    var durations = times.Select(time => time.Value.Duration).OrderBy(d => d).ToArray();
                    // The median index is Length / 2, which picks the upper middle value for even
                    // counts. For 10, 20, 30 and 40 s this gives index 2, so expected 30 s, min 10
                    // s, average 25 s, max 40 s.
                    return new EquipmentStatTime(times.First().Key, durations[durations.Length / 2], durations[0],
                        new TimeSpan((long)durations.Average(d => d.Ticks)), durations[^1]);
                })
                .ToArray();
            // ConveeTime averages whole-lot durations, including waiting between stations.
            // TechnologyTime adds up per-station medians, so the two can differ.
            return new TimeAssessmentModel
            {
                ProductCode = group.Key,
                ProductName = productNames.GetValueOrDefault(group.Key),
                ConveeTime = new TimeSpan((long)group.Average(lot => lot.TotalDuration.Ticks)),
                TechnologyTime = new TimeSpan(equipmentTimes.Sum(time => time.ExpectedDuration.Ticks)),
                EquipmentTimes = equipmentTimes
            };
        }).ToArray();
    }

    public ProductLineStatisticModel[] GetProductionLotInfo(
        ProductionLotFilter filter,
        IndicatorNamesInfo[] additionalIndicatorsName,
        CancellationToken cancellationToken = default)
    {
        // Loads every lot of the period with the requested indicators and filters it in memory.
        // The chained where clauses combine with AND and run lazily until ToArray.
        var result = GetLineStatisticByPeriod(
            filter.EquipmentIdList,
            filter.StartDate,
            filter.EndDate,
            statuses: null,
            additionalIndicatorsName,
            cancellationToken)
            .AsEnumerable();

        // Plain Contains is an ordinal, case-sensitive substring match, and result transport codes
        // are upper-cased, so the filter text must use the same case. Unlike the filters below, it
        // is not trimmed.
        if (!string.IsNullOrWhiteSpace(filter.TransportCode))
        {
            result =
                from data in result
                where data.TransportCode.Contains(filter.TransportCode)
                select data;
        }
        // Each of these filters matches IndicatorsValue by Key, which is the StateFieldName of a
        // requested extra indicator. If the caller did not request an indicator with field
        // "EngineSerial", no lot passes this filter.
        if (!string.IsNullOrWhiteSpace(filter.EngineSerial))
        {
            result =
                from data in result
                where data.IndicatorsValue.Any(x => x.Key == "EngineSerial" && x.Value != null && x.Value.Contains(filter.EngineSerial.Trim()))
                select data;
        }
        if (!string.IsNullOrWhiteSpace(filter.EnginePart))
        {
            result =
                from data in result
                where data.IndicatorsValue.Any(x => x.Key == "EnginePart" && x.Value != null && x.Value.Contains(filter.EnginePart.Trim()))
                select data;
        }
        if (!string.IsNullOrWhiteSpace(filter.ClutchSerial))
        {
            result =
                from data in result
                where data.IndicatorsValue.Any(x => x.Key == "ClutchSerial" && x.Value != null && x.Value.Contains(filter.ClutchSerial.Trim()))
                select data;
        }
        if (!string.IsNullOrWhiteSpace(filter.ClutchPart))
        {
            result =
                from data in result
                where data.IndicatorsValue.Any(x => x.Key == "ClutchPart" && x.Value != null && x.Value.Contains(filter.ClutchPart.Trim()))
                select data;
        }
        if (!string.IsNullOrWhiteSpace(filter.ClutchPrSerial))
        {
            result =
                from data in result
                where data.IndicatorsValue.Any(x => x.Key == "ClutchPrSerial" && x.Value != null && x.Value.Contains(filter.ClutchPrSerial.Trim()))
                select data;
        }
        if (!string.IsNullOrWhiteSpace(filter.ClutchPrPart))
        {
            result =
                from data in result
                where data.IndicatorsValue.Any(x => x.Key == "ClutchPrPart" && x.Value != null && x.Value.Contains(filter.ClutchPrPart.Trim()))
                select data;
        }
        if (!string.IsNullOrWhiteSpace(filter.GearboxSerial))
        {
            result =
                from data in result
                where data.IndicatorsValue.Any(x => x.Key == "GearboxSerial" && x.Value != null && x.Value.Contains(filter.GearboxSerial.Trim()))
                select data;
        }
        if (!string.IsNullOrWhiteSpace(filter.GearboxPart))
        {
            result =
                from data in result
                where data.IndicatorsValue.Any(x => x.Key == "GearboxPart" && x.Value != null && x.Value.Contains(filter.GearboxPart.Trim()))
                select data;
        }
        if (!string.IsNullOrWhiteSpace(filter.StarterSerial))
        {
            result =
                from data in result
                where data.IndicatorsValue.Any(x => x.Key == "StarterSerial" && x.Value != null && x.Value.Contains(filter.StarterSerial.Trim()))
                select data;
        }
        if (!string.IsNullOrWhiteSpace(filter.StarterPart))
        {
            result =
                from data in result
                where data.IndicatorsValue.Any(x => x.Key == "StarterPart" && x.Value != null && x.Value.Contains(filter.StarterPart.Trim()))
                select data;
        }

        // Filters run in the order written, against indicator values already reduced to one
        // maximum string per lot.
        return result.ToArray();
    }

    private ProductLineStatisticModel[] GetLineStatisticByPeriod(
        long[] equipmentIds,
        DateTimeOffset startDate,
        DateTimeOffset endDate,
        ProductLineLotStatus[] statuses,
        IndicatorNamesInfo[] additionalIndicatorsName,
        CancellationToken cancellationToken)
    {
        // The additional indicators must have distinct Name values, since they are turned into a
        // dictionary keyed by Name below.
        additionalIndicatorsName = additionalIndicatorsName ?? Array.Empty<IndicatorNamesInfo>();

        var historyStart = startDate - this.historyDeep;
        var historyEnd = endDate + this.historyDeep;
        // Equipment that GetAvailableEquipments does not return makes the whole call throw
        // EquipmentNotFoundException, not just skip that station.
        var equipmentList = equipmentDataService.GetAvailableEquipments<EquipmentIdent>(equipmentIds).ToDictionary(eq => eq.Id, eq => eq);

        // Filled in equipmentIds order. SplitToPallets walks the stations in that order, so the
        // first station sets the initial pallet sequence.
        var equipmentIndicatorsHeap = new Dictionary<long, PeriodContext[]>();
        foreach (var equipmentId in equipmentIds)
        {
            if (!equipmentList.ContainsKey(equipmentId))
                throw new EquipmentNotFoundException(equipmentId);

            // Both indicators are optional: a missing one leaves its period list empty, so no
            // period counts as available and only the serial periods below remain.
            var enabledIndicator = GetIndicator(equipmentId, Constants.LineStatStateName, Constants.EnabledStateField);
            var idleIndicator = GetIndicator(equipmentId, Constants.LineStatStateName, Constants.IdleStateField);


            // Periods count as available only where the enabled value is explicitly true; a null
            // or missing value is treated like false.
            var availableHeap = (enabledIndicator is null
                ? (IEnumerable<PeriodContext>)Array.Empty<PeriodContext>()
                : indicatorContext.GetIndicatorPeriodDataByPeriodFromQuery(enabledIndicator, historyStart, historyEnd, enabledIdent, cancellationToken).Where(d => d.GetSafe<bool?>(enabledIdent, null) == true)).ToArray();

            var availableHeap2 = (idleIndicator is null
                ? (IEnumerable<PeriodContext>)Array.Empty<PeriodContext>()
                : indicatorContext.GetIndicatorPeriodDataByPeriodFromQuery(idleIndicator, historyStart, historyEnd, idleIdent, cancellationToken).Where(d => d.GetSafe<bool?>(idleIdent, null) == false)).ToArray();

            // Intersection of the enabled periods with the not-idle periods, so a period must
            // satisfy both conditions.
            var allAvailableHeap = availableHeap.Intersection(availableHeap2).ToArray();

            var transportIndicator = GetIndicator(equipmentId, Constants.LineStatStateName, Constants.TransportStateFieldName);
            var modelIndicator = GetIndicator(equipmentId, Constants.LineStatStateName, Constants.ModelStateFieldName);
            var serialNumberIndicator = GetIndicator(equipmentId, Constants.LineStatStateName, Constants.SerialNumberStateFieldName);
            var palletNumberIndicator = GetIndicator(equipmentId, Constants.LineStatStateName, Constants.PalletStateFieldName);
            var batchNumberIndicator = GetIndicator(equipmentId, Constants.LineStatStateName, Constants.BatchStateFieldName);


            // Only configured indicators are added. Keys repeat the ident fields so that
            // SplitToPallets can read the attached values with them.
            var indicators = new Dictionary<string, IndicatorSimpleModel>();
            if (transportIndicator is not null)
            {
                indicators.Add(transportIdent, transportIndicator);
            }
            if (modelIndicator is not null)
            {
                indicators.Add(modelIdent, modelIndicator);
            }
            if (serialNumberIndicator is not null)
            {
                indicators.Add(numberIdent, serialNumberIndicator);
            }
            if (palletNumberIndicator is not null)
            {
                indicators.Add(palletIdent, palletNumberIndicator);
            }
            if (batchNumberIndicator is not null)
            {
                indicators.Add(batchIdent, batchNumberIndicator);
            }


            // Serial-number periods are the backbone of the heap. Without a serial indicator, the
            // equipment contributes no periods and no pallet visits.
            var serialHeap = (serialNumberIndicator is null
                ? Array.Empty<PeriodContext>()
                : indicatorContext.GetIndicatorPeriodDataByPeriodFromQuery(serialNumberIndicator, historyStart, historyEnd, numberIdent, cancellationToken)).ToArray();

            // Narrows the available periods further to those that also carry serial-number data.
            allAvailableHeap = allAvailableHeap.Intersection(serialHeap).ToArray();

            // Context strings of the periods that remain, used to recognise which serial periods
            // are already covered by an available period.
            var eKeys = allAvailableHeap
                .SelectMany(p => p.GetContexts().Select(c => c.Context?.ToString())).Where(v => !string.IsNullOrEmpty(v)).ToArray();

            // Serial periods whose contexts match none of those keys are kept as they are, so lots
            // seen while the station was disabled or idle still appear.
            var unSpecialHeap = serialHeap
                .Where(p => !p.GetContexts().Any(c => (c.Context?.ToString() ?? "").In(eKeys)))
                .ToArray();

            // Zero-length periods are dropped, and the heap is sorted by start, which
            // SplitToPallets relies on when it reads the items in sequence.
            var equipmentHeap = allAvailableHeap
                .Concat(unSpecialHeap)
                .Where(p => p.StartDate != p.EndDate)
                .OrderBy(p => p.StartDate)
                .ToArray();

            // Extra indicators are keyed by display Name. GetResultStat reads them back with that
            // name, and those not configured for this equipment are dropped.
            var indicatorHeap = indicators
                    .Union(additionalIndicatorsName
                        .ToDictionary(i => i.Name, i => GetIndicator(equipmentId, i.StateName, i.StateFieldName))
                        .Where(ss => ss.Value is not null));


            // The resolver is bounded by the requested endDate, not the widened history end.
            var periodContextAttach = new PeriodContextAttachMaxDurationResolver(endDate);

            foreach (var indicator in indicatorHeap)
            {
                // Empty values are discarded for all indicators. For the batch key, values that
                // are not positive are discarded too, so a zero batch does not split pallets.
                var stateContexts = indicator.Value is null
                    ? Array.Empty<PeriodContext>()
                    :
                    indicatorContext.GetIndicatorPeriodDataByPeriodFromQuery(indicator.Value, historyStart, historyEnd, indicator.Key, cancellationToken)
                        .Where(p => !string.IsNullOrEmpty(p.GetSafe<string>(indicator.Key)))
                        .Where(p => indicator.Key != batchIdent || p.GetSafe<decimal>(indicator.Key, 0) > 0);

                // Each indicator's values are merged into the equipment heap's periods, where
                // SplitToPallets and GetResultStat read them by key.
                equipmentHeap.Attach(stateContexts, periodContextAttach);
            }

            // A repeated id in equipmentIds makes this Add throw ArgumentException.
            equipmentIndicatorsHeap.Add(equipmentId, equipmentHeap);
        }

        // Sorted again by start time so that callers receive lots in chronological order.
        return GetResultStat(startDate, endDate, equipmentList, equipmentIndicatorsHeap, statuses, additionalIndicatorsName, cancellationToken)
           .OrderBy(r => r.StartTime)
           .ToArray();
    }

    private List<ProductLineStatisticModel> GetResultStat(
        DateTimeOffset startDate,
        DateTimeOffset endDate,
        Dictionary<long, EquipmentIdent> equipmentList,
        Dictionary<long, PeriodContext[]> equipmentIndicatorsHeap,
        ProductLineLotStatus[] statuses,
        IndicatorNamesInfo[] additionalIndicatorsName,
        CancellationToken cancellationToken)
    {
        additionalIndicatorsName = additionalIndicatorsName ?? Array.Empty<IndicatorNamesInfo>();
        // Every pallet built here has at least one heap entry and a heap sorted by Start, which
        // the First and Last calls below depend on.
        var pallets = SplitToPallets(equipmentList, equipmentIndicatorsHeap);
        var result = new List<ProductLineStatisticModel>();
        // Keeps pallets that overlap the requested range. If the last entry has no end, the
        // comparison with startDate is false, so an open pallet is never excluded by the start
        // bound.
        foreach (var palletInfo in pallets
            .Where(p => !(p.Heap.First().Start > endDate || p.Heap.Last().End < startDate)))
        {
            var firstHeapValue = palletInfo.Heap.First();

            // Model and serial come from the earliest entry that has both, else the earliest with
            // either, else the first entry. The transport code always comes from the first entry.
            var lastCompleteHeapValue = palletInfo.Heap.FirstOrDefault(r => !string.IsNullOrWhiteSpace(r.Model) && !string.IsNullOrWhiteSpace(r.Number));

            if (lastCompleteHeapValue is null)
            {
                lastCompleteHeapValue = palletInfo.Heap.FirstOrDefault(r => !string.IsNullOrWhiteSpace(r.Model) || !string.IsNullOrWhiteSpace(r.Number)) ?? firstHeapValue;
            }
            var heapValue = lastCompleteHeapValue;

            // Last means the latest-starting visit, whose end (or now, if still open) closes the
            // lot.
            var lastHeapValue = palletInfo.Heap.Last();

            // Every station gets a slot, in name order, and stays null when the pallet never
            // visited it. GetFinalStatus uses a null slot at the last station to decide that the
            // lot is unfinished.
            var equipmentTimes = equipmentList.Values
                .OrderBy(eq => eq.Name)
                .ToDictionary(eq => eq, eq => (PeriodStatModel?)null);

            // Open ends use the current time. TotalDuration is rounded to whole seconds: a lot
            // from 10:00:00 to 10:12:30.6 gets 751 s.
            var data = new ProductLineStatisticModel()
            {
                TransportCode = firstHeapValue.Transport?.ToUpperInvariant() ?? "",
                Model = heapValue.Model?.ToUpperInvariant() ?? "",
                Number = heapValue.Number?.ToUpperInvariant() ?? "",
                StartTime = firstHeapValue.Start,
                EndTime = lastHeapValue.End ?? DateTimeOffset.Now,
                TotalDuration = TimeSpan.FromSeconds(Math.Round(((lastHeapValue.End ?? DateTimeOffset.Now) - firstHeapValue.Start).TotalSeconds)),
            };
            // The heap is in start order, so for a repeated station the latest visit overwrites
            // the earlier ones.
            foreach (var part in palletInfo.Heap)
            {
                // Если позже производилась сборка детали с той же "этикеткой" (серийный номер + транспортный код),
                // то всю временную маркировку части этикетки заменяем этими данными,
                // чтобы более точно учитывать временную маркировку производства
                equipmentTimes[part.Equipment] = new PeriodStatModel()
                {
                    Start = part.Start,
                    End = part.End,
                    Duration = TimeSpan.FromSeconds(Math.Round(((part.End ?? DateTimeOffset.Now) - part.Start).TotalSeconds)),
                };
            }

            // Stored in name order; GetFinalStatus treats the last key as the final station of the
            // line.
            data.EquipmentTimes = equipmentTimes.OrderBy(t => t.Key.Name).Select(t => new KeyValuePair<EquipmentIdent, PeriodStatModel>(t.Key, t.Value)).ToArray();
            // Each extra value is the largest non-null string found under the indicator's Name
            // across all of the lot's visits. It is null when no visit carries one.
            data.IndicatorsValue = additionalIndicatorsName
                .Select(ad => new IndicatorValuePair
                {
                    Key = ad.StateFieldName,
                    Name = ad.Name,
                    Value = palletInfo.Heap
                        .Select(v => v.Context[ad.Name]?.ToString())
                        .DefaultIfEmpty(string.Empty).Max()
                }).ToArray();

            result.Add(data);
        }
        // Reverse iteration below depends on this chronological order.
        result = result
            .OrderBy(s => s.StartTime)
            .ToList();

        var resultCount = result.Count;
        // Walks from the newest lot to the oldest, so the later lot that GetFinalStatus inspects
        // already has its status when an earlier one is evaluated.
        for (int i = resultCount - 1; i >= 0; i--)
        {
            var sampleData = result[i];
            // Holds the next lot in time, not an earlier one; it is null only for the newest lot.
            var previousItem = i + 1 < resultCount ? result[i + 1] : null;

            ProductLineLotStatus GetFinalStatus(ProductLineStatisticModel currentItem, ProductLineStatisticModel nextItem)
            {
                // A lot with neither model nor serial is Empty at once, and never gets second-run
                // flags.
                if (string.IsNullOrWhiteSpace(currentItem.Model) && string.IsNullOrWhiteSpace(currentItem.Number))
                {
                    return ProductLineLotStatus.Empty;
                }

                if (!string.IsNullOrWhiteSpace(currentItem.Model) || !string.IsNullOrWhiteSpace(currentItem.Number))
                {
                    // IsSecondRun is set when an earlier lot has the same model and serial;
                    // HasSecondRun, below, is set when a later one does. The comparison is exact,
                    // on values already upper-cased.
                    if (result.Any(r => r.Model == currentItem.Model && r.Number == currentItem.Number && r.StartTime < currentItem.StartTime))
                    {
                        currentItem.IsSecondRun = true;
                    }
                }
                if (!string.IsNullOrWhiteSpace(currentItem.Model) || !string.IsNullOrWhiteSpace(currentItem.Number))
                {
                    if (result.Any(r => r.Model == currentItem.Model && r.Number == currentItem.Number && r.StartTime > currentItem.StartTime))
                    {
                        currentItem.HasSecondRun = true;
                    }
                }

                var lotTimeInfo = currentItem.EquipmentTimes.ToDictionary(t => t.Key, t => t.Value);
                // A non-null slot for the last station in name order means the pallet reached the
                // end of the line, which is enough for Completed.
                var finalEquipment = lotTimeInfo.Keys.Last();
                if (lotTimeInfo[finalEquipment] is not null)
                {
                    return ProductLineLotStatus.Completed;
                }

                // Any unfinished lot that has a later lot copies Processing from it and is
                // otherwise Failed. For example, B before C: B is Processing if C is Processing,
                // and Failed if C is Completed, Failed or Empty.
                if (nextItem is not null)
                {
                    if (nextItem.LotStatus == ProductLineLotStatus.Processing)
                    {
                        return ProductLineLotStatus.Processing;
                    }
                    return ProductLineLotStatus.Failed;
                }

                // Only the newest unfinished lot gets here. Its status is found by looking at the
                // final station's transport and serial history after the last lot that reached it.
                var allPreviousResults = result.TakeWhile(r => r != currentItem)
                    .ToArray();
                // The latest earlier lot that reached the final station sets the search start, 10
                // ms after its end. With no such lot, the search starts at this lot's own start.
                var lastItem = allPreviousResults.LastOrDefault(r => r.EquipmentTimes.First(eqt => eqt.Key == finalEquipment).Value is not null);
                var checkTime = currentItem.StartTime;
                if (lastItem is not null && allPreviousResults.Any())
                {
                    checkTime = lastItem.EndTime ?? lastItem.StartTime;
                    checkTime = checkTime.AddMilliseconds(10);
                }

                // Reads seven days of transport and serial periods at the final station, under the
                // query key "value".
                var finalEquipmentTransportStates = indicatorContext.GetIndicatorPeriodDataByPeriodFromQuery(GetIndicator(finalEquipment.Id, Constants.LineStatStateName, Constants.TransportStateFieldName), checkTime.LocalDateTime, checkTime.AddDays(7).LocalDateTime, "value", cancellationToken).ToArray();
                var finalEquipmentNumberStates = indicatorContext.GetIndicatorPeriodDataByPeriodFromQuery(GetIndicator(finalEquipment.Id, Constants.LineStatStateName, Constants.SerialNumberStateFieldName), checkTime.LocalDateTime, checkTime.AddDays(7).LocalDateTime, "value", cancellationToken).ToArray();

                var lastPreviousItem = allPreviousResults.LastOrDefault();
                // Finds the final-station periods that show the immediately preceding lot's
                // transport code and serial. Without both, the result is Processing.
                var transportStateP = finalEquipmentTransportStates.Where(tr => tr.GetSafe<string>("value") == lastPreviousItem?.TransportCode).ToArray();
                var numberStateP = finalEquipmentNumberStates.Where(num => num.GetSafe<string>("value") == lastPreviousItem?.Number).ToArray();
                if (transportStateP.Any() && numberStateP.Any())
                {

                    // If either matching period is still open, the preceding lot is still at the
                    // final station, so this lot is Processing.
                    if (transportStateP[^1].EndDate is null || numberStateP[^1].EndDate is null)
                    {
                        return ProductLineLotStatus.Processing;
                    }
                    var checkTimeTr = transportStateP[^1].EndDate!.Value;
                    var checkTimeNum = numberStateP[^1].EndDate!.Value;
                    // Values appearing at the final station after the later of the two ends show
                    // what arrived after the preceding lot.
                    checkTime = checkTimeTr > checkTimeNum ? checkTimeTr : checkTimeNum;

                    var nextTr = finalEquipmentTransportStates.FirstOrDefault(h => h.StartDate >= checkTime && !string.IsNullOrEmpty(h.GetSafe<string>("value")));
                    var nextNum = finalEquipmentNumberStates.FirstOrDefault(h => h.StartDate >= checkTime && !string.IsNullOrEmpty(h.GetSafe<string>("value")));

                    // && binds tighter than ||, so either the next transport code or the next
                    // serial equal to this lot's, ignoring case, gives Failed.
                    if (nextTr is not null && string.Compare(nextTr.GetSafe<string>("value"), currentItem.TransportCode, StringComparison.InvariantCultureIgnoreCase) == 0
                        || nextNum is not null && string.Compare(nextNum.GetSafe<string>("value"), currentItem.Number, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return ProductLineLotStatus.Failed;
                    }

                    // Both a next code and a next serial exist, and neither matches this lot, so
                    // Completed is returned.
                    if (nextTr != null && nextNum != null)
                    {
                        return ProductLineLotStatus.Completed;
                    }

                    return ProductLineLotStatus.Processing;
                }

                return ProductLineLotStatus.Processing;
            }

            sampleData.LotStatus = GetFinalStatus(sampleData, previousItem);
        }

        // An empty or null status filter keeps all lots. Asking for SecondRun also keeps every lot
        // that is a repeat or is repeated later, whatever its own status.
        return result.Where(r => statuses is null || statuses.Length == 0 || r.LotStatus.In(statuses) || statuses.Contains(ProductLineLotStatus.SecondRun) && (r.IsSecondRun || r.HasSecondRun)).ToList();
    }

    private IEnumerable<PalletInfo> SplitToPallets(Dictionary<long, EquipmentIdent> equipmentList, Dictionary<long, PeriodContext[]> equipmentIndicatorsHeap)
    {
        // Pallet order in this list follows the sequence seen at the first station. Later stations
        // insert unseen pallets at their current position in that sequence.
        var pallets = new List<PalletInfo>();
        PalletInfo currentActivePallet = null;

        foreach (var heapHienet in equipmentIndicatorsHeap)
        {
            // Each station restarts at the head of the pallet sequence. The pallet expected next
            // for this station is the one at index.
            var index = 0;
            if (pallets.Count > index)
            {
                currentActivePallet = pallets[index];
            }
            // The last non-empty transport code carries over to items that lack one; the serial
            // does not, and is cleared when an item has neither value.
            var _transport = "";
            var _serial = "";

            PalletInfo currentPallet = null;
            PalletInfo lastKnowPallet = null;
            foreach (var item in heapHienet.Value)
            {
                // Values are upper-cased, so pallet matching and stored codes ignore case.
                var transport = item[transportIdent]?.ToString().ToUpperInvariant() ?? "";
                var serial = item[numberIdent]?.ToString().ToUpperInvariant() ?? "";
                var palletNumber = item[palletIdent]?.ToString().ToUpperInvariant() ?? "";
                var batchNumber = item[batchIdent]?.ToString().ToUpperInvariant() ?? "";

                if (string.IsNullOrWhiteSpace(transport) && string.IsNullOrWhiteSpace(serial))
                {
                    _serial = "";
                    continue;
                }
                if (!string.IsNullOrWhiteSpace(transport) && _transport != transport)
                {
                    _transport = transport;
                }
                _serial = serial;

                // A visit needs both a transport code and a serial to be assigned to a pallet.
                if (string.IsNullOrWhiteSpace(_transport) || string.IsNullOrWhiteSpace(_serial))
                {
                    continue;
                }

                // Stays on the current pallet while the item still matches it. Otherwise it tries
                // the expected next pallet, then searches further ahead, then creates a new one.
                if (currentPallet is null || (currentPallet is not null && !IsSamePallet(currentPallet, _transport, _serial, palletNumber, batchNumber)))
                {
                    if (currentActivePallet is not null && IsSamePallet(currentActivePallet, _transport, _serial, palletNumber, batchNumber))
                    {
                        // работаем с существующей информацией на конвеере, текущий паллет подтвержден, выбираем его как текущий
                        lastKnowPallet = currentActivePallet;
                        currentPallet = currentActivePallet;
                        if (pallets.Count > ++index)
                        {
                            currentActivePallet = pallets[index];
                        }
                    }
                    else if (lastKnowPallet is not null)
                    {
                        // Ищем совпадающий паллет среди следующих в списке
                        var tContext = lastKnowPallet;
                        var allIndex = index;
                        // The search starts after the expected pallet, which was already checked
                        // above. Example: pallets [P1, P2], station two is at index 1 and sees
                        // T3/S3; nothing matches, so P3 is inserted at 1, giving [P1, P3, P2], and
                        // index becomes 2.
                        while (!IsSamePallet(tContext, _transport, _serial, palletNumber, batchNumber) && pallets.Count > ++allIndex)
                        {
                            tContext = pallets[allIndex];
                        }
                        // allIndex below Count means a match was found; the loop stops at Count
                        // when no pallet ahead matches.
                        if (pallets.Count > allIndex)
                        {
                            // Паллет из списка найден
                            currentPallet = tContext;
                            lastKnowPallet = tContext;
                            // Skips past the matched pallet, so pallets between the old position
                            // and the match are passed over for this station.
                            index = allIndex;
                            if (pallets.Count > ++index)
                            {
                                currentActivePallet = pallets[index];
                            }
                        }
                        else
                        {
                            currentPallet = new PalletInfo()
                            {
                                PalletNumber = palletNumber,
                                BatchNumber = batchNumber,
                                Transport = _transport,
                                Number = _serial,
                                Model = item[modelIdent]?.ToString() ?? ""
                            };
                            lastKnowPallet = currentPallet;
                            // Inserted before the expected pallet so the list keeps line order;
                            // index moves past it so that the expected pallet is still next.
                            pallets.Insert(index++, currentPallet);
                        }
                    }
                    else
                    {
                        currentPallet = new PalletInfo()
                        {
                            PalletNumber = palletNumber,
                            BatchNumber = batchNumber,
                            Transport = _transport,
                            Number = _serial,
                            Model = item[modelIdent]?.ToString() ?? ""
                        };
                        lastKnowPallet = currentPallet;
                        pallets.Insert(index++, currentPallet);
                    }
                }

                // The entry copies the pallet's transport code, serial and model, so all visits of
                // one pallet carry the same identity.
                currentPallet.Heap.Add(new PalletHeapInfo()
                {
                    Transport = currentPallet.Transport,
                    Number = currentPallet.Number,
                    Model = currentPallet.Model,
                    Start = item.StartDate,
                    End = item.EndDate,
                    Equipment = equipmentList[heapHienet.Key],
                    Context = item
                });
            }
        }

        // Merging happens before the final sort, so merged heaps end up in start order as well.
        MergePallets(pallets);

        foreach (var pallet in pallets)
        {
            pallet.Heap = pallet.Heap.OrderBy(pi => pi.Start).ToList();
        }

        return pallets;
    }

    private void MergePallets(List<PalletInfo> pallets)
    {
        // The first pass joins fragments with identical transport code, serial, pallet and batch.
        // The second pass regroups the reduced list by transport code and serial only.
        var groupingByTransports = pallets.GroupBy(p => new { p.Transport, p.Number, p.PalletNumber, p.BatchNumber }).ToArray();
        foreach (var group in groupingByTransports)
        {
            MergePalletSet(pallets, group.ToArray());
        }

        var groupingByTransports2 = pallets.GroupBy(p => new { p.Transport, p.Number }).ToArray();
        foreach (var group in groupingByTransports2)
        {
            MergePalletSet(pallets, group.ToArray());
        }
    }

    private static void MergePalletSet(List<PalletInfo> pallets, PalletInfo[] group)
    {
        // Only groups of two or more fragments are candidates for merging.
        if (group.Length == 1)
            return;

        var equipments = group.SelectMany(gr => gr.Heap.Select(h => h.Equipment)).ToArray();
        var equipmentIdents = equipments.Distinct();
        // A station that appears more than once across the fragments means separate runs, so the
        // group is left unmerged.
        if (equipments.Length != equipmentIdents.Count())
            return;

        var nameSortedPI = group.SelectMany(gr => gr.Heap.Select(h => h)).OrderBy(h => h.Equipment.Name).ToArray();
        var dateSortedHeap = nameSortedPI.OrderBy(h => h.Start).ToArray();
        var index = 0;
        // Merges only if ordering the visits by station name gives the same sequence as ordering
        // them by start time, meaning the stations were visited in name order.
        for (index = 0; index < nameSortedPI.Length; index++)
        {
            if (!ReferenceEquals(nameSortedPI[index], dateSortedHeap[index]))
                break;
        }

        if (index < nameSortedPI.Length)
            return;

        // The first fragment survives with its own pallet and batch numbers and takes every visit;
        // the other fragments are removed from the list.
        var mergedPallet = group.First();
        mergedPallet.Heap.Clear();
        mergedPallet.Heap.AddRange(nameSortedPI);

        foreach (var pallet in group.Skip(1))
        {
            pallets.Remove(pallet);
        }
    }

    private bool IsSamePallet(PalletInfo pallet, string transport, string number, string palletNumber, string batchNumber)
    {
        // All four keys must match, ignoring case; an empty pallet or batch number only matches
        // another empty one.
        return
            string.Equals(pallet.Transport, transport, StringComparison.InvariantCultureIgnoreCase)
            && string.Equals(pallet.Number, number, StringComparison.InvariantCultureIgnoreCase)
            && string.Equals(pallet.PalletNumber, palletNumber, StringComparison.InvariantCultureIgnoreCase)
            && string.Equals(pallet.BatchNumber, batchNumber, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Получить индикатор состояния выбранного оборудования
    /// </summary>
    /// <param name="stateName">Наименование состояния выбранного оборудования</param>
    /// <param name="stateField">Наименование индикатора состояния</param>
    /// <returns>Индикатор состояния</returns>
    private IndicatorSimpleModel GetIndicator(long equipmentId, string stateName, string stateField)
    {
        // Extra indicators come straight from callers, so an empty StateName or StateFieldName
        // makes the whole statistics call throw ArgumentException.
        if (string.IsNullOrEmpty(stateName))
            throw new ArgumentException($"'{nameof(stateName)}' cannot be null or empty.", nameof(stateName));

        if (string.IsNullOrEmpty(stateField))
            throw new ArgumentException($"'{nameof(stateField)}' cannot be null or empty.", nameof(stateField));

        return indicatorDataService.GetFor(equipmentId, stateName, stateField);
    }

    /// <summary>
    /// One pallet's pass along the line, identified by transport code, serial, pallet and batch,
    /// with one heap entry per station visit.
    /// </summary>
    private class PalletInfo
    {
        public Guid Guid { get; }
        public string PalletNumber { get; set; }
        public string BatchNumber { get; set; }
        public string Transport { get; set; }
        public string Model { get; set; }
        public string Number { get; set; }
        /// <summary>
        /// Filled in station-processing order and re-sorted by Start at the end of SplitToPallets.
        /// </summary>
        public List<PalletHeapInfo> Heap { get; set; }

        public override string ToString()
        {
            // Display text only, showing the code, model, serial and number of visits.
            return $"{Transport}. {Model} (№{Number}) - {Heap.Count}";
        }

        public PalletInfo()
        {
            Guid = Guid.NewGuid();
            Heap = new List<PalletHeapInfo>();
        }
    }

    /// <summary>
    /// One visit of a pallet to one station. Context is the period with all attached indicator
    /// values, which GetResultStat reads by indicator name.
    /// </summary>
    private class PalletHeapInfo
    {
        public string Transport { get; set; }
        public string Model { get; set; }
        public string Number { get; set; }
        public DateTimeOffset Start { get; set; }
        public DateTimeOffset? End { get; set; }
        public EquipmentIdent Equipment { get; set; }
        public PeriodContext Context { get; set; }

        public override string ToString()
        {
            return $"{Start} - {End}: {Equipment.Name}";
        }
    }

    /// <summary>
    /// Every status, passed to AppendAbsent so that per-status counts exist even when no lot has
    /// that status.
    /// </summary>
    private static ProductLineLotStatus[] ProductLineLotStatuses =
[
            ProductLineLotStatus.Empty,
            ProductLineLotStatus.Processing,
            ProductLineLotStatus.Completed,
            ProductLineLotStatus.Failed,
            ProductLineLotStatus.SecondRun,
        ];

    /// <summary>
    /// Константы, используемые в сервисе
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Наименование состояния статистики линии
        /// </summary>
        public const string LineStatStateName = "LineStatistic";

        /// <summary>
        /// Наименование индикатора транспортного кода
        /// </summary>
        public const string TransportStateFieldName = "TransportCode";

        /// <summary>
        /// Наименование индикатора "Номер модели двигателя"
        /// </summary>
        public const string ModelStateFieldName = "EnginePartNumber";

        /// <summary>
        /// Наименование индикатора "Серийный номер двигателя"
        /// </summary>
        public const string SerialNumberStateFieldName = "EngineSerialNumber";

        /// <summary>
        /// Наименование индикатора номера паллета
        /// </summary>
        public const string PalletStateFieldName = "Pallet";

        /// <summary>
        /// Batch indicator; only its positive numeric values are attached, and a change of batch
        /// separates pallets in IsSamePallet.
        /// </summary>
        public const string BatchStateFieldName = "Batch";

        /// <summary>
        /// A period is available only where this indicator is true and IsIdle is false at the same
        /// time.
        /// </summary>
        public const string EnabledStateField = "IsEnabled";

        /// <summary>
        /// Paired with IsEnabled; a period where this value is true, missing or null is not
        /// available.
        /// </summary>
        public const string IdleStateField = "IsIdle";
    }
}
