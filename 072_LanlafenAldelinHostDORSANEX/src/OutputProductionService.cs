using DORSANEX.Adapter.Contracts;
using DORSANEX.Audit.Common;
using Microsoft.Extensions.Logging;
using System.Runtime.CompilerServices;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using DORSANEX.Core.DO.Context;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  internal class OutputProductionService(IDatabaseContext dbContext) : IOutputProductionService
  {
    private readonly IDatabaseContext dbContext = dbContext;

    /// <summary>
    /// Operator and shift are part of the key but this grouping always leaves them null.
    /// </summary>
    private readonly record struct OutputAnalyticsDataKey(long? ProductId, long? OperatorId, long? ShiftId, string MainProgram);
    private readonly record struct PeriodDateTimeSegment(int Id, DateTimeSegment Segment, int PeriodNumber, AnalyticSubperiodType DetailedPeriod);
    /// <summary>
    /// StartDate and EndDate are the parent segment's bounds, while Segment holds the subinterval
    /// inside it.
    /// </summary>
    private readonly record struct WorkCenterDateTimeSegment(long WorkCenterId, int ParentSegmentId, DateTimeSegment Segment, DateTimeOffset StartDate, DateTimeOffset EndDate);
  }
}
