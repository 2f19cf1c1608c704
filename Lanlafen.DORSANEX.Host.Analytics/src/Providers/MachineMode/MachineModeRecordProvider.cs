/*
 * Streams machine-mode records for one equipment channel over a time window, filling uncovered
 * stretches with default-mode placeholder records that have negative ids. GetRecordsAsync narrows
 * the window to an optional schedule period and combines the resulting stream with the schedule
 * segments through IntersectAsync. GetRecordsInternalAsync clamps the window to the clock and to
 * the channel's last event timestamp. It then yields the record already running at the window
 * start, followed by each record that starts inside the window, with gap records between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Host.Analytics.Core;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using DORSANEX.Adapter.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Analytics.Providers.MachineMode;

public class MachineModeRecordProvider
{
  private readonly IDatabaseContext dbContext;
  private readonly IDateTimeOffsetProvider clock;
  private readonly ILastEventTimestampService lastEventTimestampService;

  public async IAsyncEnumerable<MachineModeRecordModel> GetRecordsAsync(long workCenterId, int channel, DateTimeOffset from, DateTimeOffset to,
                                                                          WorkCenterScheduleSegments? schedule, [EnumeratorCancellation] CancellationToken cancellationToken)
  {
    // A schedule without a period yields nothing, while a null schedule leaves the given window
    // unchanged.
    if (schedule is { Period: null })
      yield break;
    from = schedule?.Period?.Start ?? from;
    to = schedule?.Period?.End ?? to;
    var enumerable = GetRecordsInternalAsync(workCenterId, channel, from, to, cancellationToken);
    if (schedule != null)
    {
      // The combiner keeps the record's id and mode and takes the start and end that
      // IntersectAsync passes in.
      enumerable = enumerable.IntersectAsync(schedule.ScheduleSegments, (a, b, start, end) => new MachineModeRecordModel
      {
          Id = a.Id,
          Start = start,
          End = end,
          Mode = a.Mode
      }, cancellationToken);
    }

    await foreach (var record in enumerable)
    {
      yield return record;
    }
  }
  
  public async IAsyncEnumerable<MachineModeRecordModel> GetRecordsInternalAsync(long workCenterId, int channel, DateTimeOffset from, DateTimeOffset to, [EnumeratorCancellation] CancellationToken cancellationToken)
  {
    // Clamping to now keeps the timeline out of the future; an empty or inverted window then
    // yields nothing.
    to = to > clock.Now ? clock.Now : to;
    if (from >= to)
      yield break;

    var driverIdentifier = await dbContext.Session.Query.All<Equipment>()
      .Where(x => x.Id == workCenterId)
      .Select(x => (Guid?)x.DriverIdentifier)
      .FirstOrDefaultAsync(cancellationToken) ?? throw new EquipmentNotFoundException(workCenterId);

    var lastEventTimestamp = await lastEventTimestampService.GetLastEventTimestampOrDefaultAsync(driverIdentifier, "Machine mode", channel, cancellationToken) ?? to;

    // When no event arrived after the window start, the whole window becomes one placeholder with
    // id -1 and default mode.
    if (lastEventTimestamp <= from)
    {
      yield return new MachineModeRecordModel()
      {
        Id = -1,
        Start = from,
        End = to,
        Mode = default
      };
      yield break;
    }

    to = to > lastEventTimestamp ? lastEventTimestamp : to;
    if (from >= to)
      yield break;

    var current = from;
    
    // This is the latest record that started before the window, which may still be running at its
    // start.
    var actual = await dbContext.Session.Query.All<MachineModeRecord>()
      .Where(x => x.DriverIdentifier == driverIdentifier)
      .Where(x => x.Number == channel)
      .Where(x => x.StartDate < from)
      .OrderByDescending(x => x.StartDate)
      .Select(x => new
      {
        x.Id,
        x.StartDate,
        x.EndDate,
        x.Mode
      })
      .FirstOrDefaultAsync(cancellationToken);

    if (actual != null)
    {
      // An open record runs to the window end, and a closed one is clipped to it; for example,
      // with from 10:00, to 12:00 and a record from 9:00 to 10:30, the result is 10:00–10:30.
      var end = actual.EndDate.HasValue ? actual.EndDate.Value > to ? to : actual.EndDate.Value : to;
      if (end > from)
      {
        var record = new MachineModeRecordModel
        {
          Id = actual.Id,
          Start = from,
          End = end,
          Mode = actual.Mode
        };

        current = record.End;
        yield return record;

        // An open record covers the rest of the window, so later records are not read.
        if (!actual.EndDate.HasValue)
          yield break;
      }
    }

    // Gap ids count down from -1 so that each placeholder in this call gets a distinct negative
    // id.
    var gapId = -1;
    await foreach (var record in dbContext.Session.Query.All<MachineModeRecord>()
                     .Where(x => x.DriverIdentifier == driverIdentifier)
                     .Where(x => x.Number == channel)
                     .Where(x => x.StartDate >= from && x.StartDate < to)
                     .OrderBy(x => x.StartDate)
                     .Select(x => new MachineModeRecordModel
                     {
                       Id = x.Id,
                       Start = x.StartDate,
                       End = (x.EndDate == null || x.EndDate > to) ? to : x.EndDate.Value,
                       Mode = x.Mode
                     })
                     .AsAsyncEnumerable()
                     .WithCancellation(cancellationToken))
    {
      // For example, with current at 10:30 and the next record starting at 11:00, a gap from 10:30
      // to 11:00 is yielded first.
      if (current < record.Start)
      {
        yield return new MachineModeRecordModel
        {
          Id = gapId--,
          Start = current,
          End = record.Start,
          Mode = default
        };
      }

      yield return record;
      current = record.End;
    }

    // Time after the last record, up to the window end, is filled with a trailing gap.
    if (current < to)
    {
      yield return new MachineModeRecordModel
      {
        Id = gapId--,
        Start = current,
        End = to,
        Mode = default
      };
    }
  }

  public MachineModeRecordProvider(IDatabaseContext dbContext, IDateTimeOffsetProvider clock, ILastEventTimestampService lastEventTimestampService)
  {
    this.dbContext = dbContext;
    this.clock = clock;
    this.lastEventTimestampService = lastEventTimestampService;
  }
}
