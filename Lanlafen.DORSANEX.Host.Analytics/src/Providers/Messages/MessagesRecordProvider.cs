/*
 * Streams message records for one channel of a work center's driver over a time window, limited to
 * the present and to the last event timestamp that the service reports for "Messages". The
 * overload that takes a schedule narrows the window to the schedule period, delegates to the plain
 * overload and intersects its output with the schedule segments. The plain overload first emits
 * the event that began before the window, trimmed to start at the window start. It then streams
 * the events that start inside the window, in timestamp order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Analytics.Core;
using Lanlafen.Aldelin.Host.DORSANEX;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;


namespace Lanlafen.DORSANEX.Host.Analytics.Providers.Messages
{
  public class MessagesRecordProvider
  {
    private readonly IDatabaseContext dbContext;
    private readonly IDateTimeOffsetProvider clock;
    private readonly ILastEventTimestampService lastEventTimestampService;

    public async IAsyncEnumerable<MessageRecordModel> GetRecordsAsync(long workCenterId, int channel, DateTimeOffset from,
      DateTimeOffset to, WorkCenterScheduleSegments schedule, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
      // A schedule without a period yields nothing instead of falling back to the given bounds.
      if (schedule != null && schedule.Period == null) {
        yield break;
      }
      from = schedule?.Period?.Start ?? from;
      to = schedule?.Period?.End ?? to;
      var records = GetRecordsAsync(workCenterId, channel, from, to, cancellationToken);

      if (schedule != null) {
        // Each intersected piece keeps the record's Id, Type and Text and takes its start and end
        // from IntersectAsync.
        records = records.IntersectAsync(schedule.ScheduleSegments, (a, b, start, end) => new MessageRecordModel {
          Id = a.Id,
          Start = start,
          End = end,
          Type = a.Type,
          Text= a.Text,
        }, cancellationToken);
      }

      await foreach (var i in records) {
        yield return i;
      }
    }

    public async IAsyncEnumerable<MessageRecordModel> GetRecordsAsync(long workCenterId, int channel, DateTimeOffset from,
  DateTimeOffset to, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
      // Caps the end at the clock's current time; an empty or inverted window ends the stream
      // before any query runs.
      to = to > clock.Now ? clock.Now : to;
      if (from >= to) {
        yield break;
      }

      // The cast to nullable Guid turns a missing equipment row into null, which throws
      // EquipmentNotFoundException.
      var driverIdentifier = await dbContext.Session.Query.All<Equipment>()
        .Where(x => x.Id == workCenterId)
        .Select(x => (Guid?)x.DriverIdentifier)
        .FirstOrDefaultAsync(cancellationToken)
        ?? throw new EquipmentNotFoundException(workCenterId);

      var lastEventTimeStamp = await lastEventTimestampService.GetLastEventTimestampOrDefaultAsync(driverIdentifier, "Messages", channel, cancellationToken);

      // With no recorded last event timestamp the end is unchanged; otherwise it is capped at that
      // timestamp.
      to = to > lastEventTimeStamp.GetValueOrDefault(to) ? lastEventTimeStamp.GetValueOrDefault(to) : to;
      if (from >= to) {
        yield break;
      }

      //first we get last event that started before time period
      var last = await dbContext.Session.Query.All<MessageEvent>()
         .Where(x => x.DriverIdentifier == driverIdentifier)
         .Where(x => x.Number == channel)
         .Where(x => x.TimeStamp < from)
         .OrderByDescending((x) => x.TimeStamp)
        .Select(x => new { Id = x.Id, StartDate = x.TimeStamp, EndDate = x.EndTimeStamp, Type = x.Type, Text = x.Text })
        .FirstOrDefaultAsync(cancellationToken);

      //if event found
      if (last != null) {
        // An event with no end runs to the window end. For example, from 10:00 and to 12:00 with
        // an event that ended at 11:00 gives one record from 10:00 to 11:00.
        var lastEvTimestamp = last.EndDate.HasValue ? (last.EndDate.Value > to ? to : last.EndDate.Value) : to;
        //if duration > 0 we return last event
        if (lastEvTimestamp > from) {
          yield return new MessageRecordModel() {
            Id = last.Id,
            Start = from,
            End = lastEvTimestamp,
            Type = last.Type,
            Text = last.Text,
          };

          // An event with no end covers the rest of the window, so the later events are not read.
          if (last.EndDate == null) {
            yield break;
          }
        }
      }

      // Reads only events starting in [from, to); a missing end becomes to, and an end past to is
      // capped at to.
      var reader = dbContext.Session.Query.All<MessageEvent>()
        .Where(x => x.DriverIdentifier == driverIdentifier)
        .Where(x => x.Number == channel)
        .Where(x => x.TimeStamp >= from && x.TimeStamp < to)
        .OrderBy(x => x.TimeStamp)
        .Select(x => new MessageRecordModel() {
          Id = x.Id,
          Start = x.TimeStamp < from ? from : x.TimeStamp,
          End = x.EndTimeStamp == null ? to : x.EndTimeStamp.Value > to ? to : x.EndTimeStamp.Value,
          Type = x.Type,
          Text = x.Text,
        })
        .AsAsyncEnumerable()
        .WithCancellation(cancellationToken);

      await foreach (var i in reader) {
        yield return i;
      }
    }

    public MessagesRecordProvider(IDatabaseContext dbContext, IDateTimeOffsetProvider clock, ILastEventTimestampService lastEventTimestampService)
    {
      this.dbContext = dbContext;
      this.clock = clock;
      this.lastEventTimestampService = lastEventTimestampService;
    }
  }
}
