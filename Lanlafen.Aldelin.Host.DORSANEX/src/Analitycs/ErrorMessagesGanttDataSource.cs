/*
 * Reads one driver's error messages for a chart window as segments sorted by start. The window end
 * is first pulled back to the equipment's last recorded event when it reaches past both that event
 * and the current time, so the message query runs over the narrowed range.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  public class ErrorMessagesGanttDataSource
  {
    private readonly IDatabaseContext dbContext;
    private readonly IDateTimeOffsetProvider clock;
    private readonly ILastEventTimestampService lastEventTimestampService;

    public async Task<List<ErrorMessageGanttSegment>> GetErrorMessagesAsync(Guid driverIdentifier,
      DateTimeOffset from, DateTimeOffset to, CancellationToken cancellationToken)
    {
      // With no equipment for this driver, FirstOrDefaultAsync yields 0, and that id is passed on.
      var workCenterId = await dbContext.Session.Query.All<Equipment>()
        .Where(x => x.DriverIdentifier == driverIdentifier)
        .Select(x => x.Id)
        .FirstOrDefaultAsync(cancellationToken);
      var lastEventTimestamp = await lastEventTimestampService.GetLastEventTimestampOrDefaultAsync(workCenterId, cancellationToken);
      // Clips only a window reaching now: last event 10:00, now 10:05 and to 11:00 give to 10:00,
      // while to 10:03 stays because it is before now.
      var isNow = lastEventTimestamp.HasValue && to >= lastEventTimestamp && to >= clock.Now;
      if (isNow)
        to = lastEventTimestamp!.Value;

      // The driver's messages that overlap [from, to), an open message running on.
      var data = await dbContext.Session.Query.All<MessageEvent>()
        .Where(x => x.DriverIdentifier == driverIdentifier)
        .Where(x => x.TimeStamp < to && (x.EndTimeStamp == null || x.EndTimeStamp > from))
        .OrderBy(x => x.TimeStamp)
        .Select(x => new ErrorMessageGanttSegment
        {
          Id = x.Id,
          Start = x.TimeStamp,
          End = x.EndTimeStamp,
          Type = x.Type,
          Text = x.Text
        })
        .ToListAsync(cancellationToken);
      // An empty list comes back when no message overlaps the window.
      return data;
    }

    public ErrorMessagesGanttDataSource(IDatabaseContext dbContext, ILastEventTimestampService lastEventTimestampService,
      IDateTimeOffsetProvider clock)
    {
      this.dbContext = dbContext;
      this.clock = clock;
      this.lastEventTimestampService = lastEventTimestampService;
    }
  }
}
