using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Contracts;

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
      var lastEventTimestamp = await lastEventTimestampService.GetLastEventPointAsync(cancellationToken);
      // The upper bound is capped only when it reaches both the last received event and the
      // current time. For example, with the last event at 10:05, now at 10:07 and to at 10:10, the
      // query runs to 10:05. Past periods pass through unchanged, as does every period when no
      // event has been received.
      var isNow = lastEventTimestamp.HasValue && to >= lastEventTimestamp && to >= clock.Now;
      if (isNow)
        to = lastEventTimestamp!.Value;

      var data = await dbContext.ExecuteFunctionAsync(EventFunctions.GetMachineMessages(from, to, driverIdentifier));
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
