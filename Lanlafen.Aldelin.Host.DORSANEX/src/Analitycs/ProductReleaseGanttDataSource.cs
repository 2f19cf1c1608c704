/*
 * Builds Gantt chart segments from production release confirmations for one equipment channel
 * within a time window. The window end is clamped to the current clock time, then to the last
 * "Machine statistics" event from the equipment's driver, and an empty window gives an empty list.
 * Matching records come back in time order as point segments carrying accepted, unknown and
 * rejected quantities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;

using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using DORSANEX.Adapter.Contracts;

using QuantityModel = Lanlafen.DORSANEX.Host.Contracts.QuantityModel;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  public class ProductReleaseGanttDataSource
  {
    private readonly IDatabaseContext dbContext;
    private readonly IDateTimeOffsetProvider clock;
    private readonly ILastEventTimestampService lastEventTimestampService;

    public async Task<List<OutputGanttSegment>> GetProductReleaseAsync(
      long equipmentId, int channel, DateTimeOffset from, DateTimeOffset to, CancellationToken cancellationToken)
    {
      // Clamps a future end to now, for example to 18:00 with now 15:00 becomes 15:00.
      to = to > clock.Now ? clock.Now : to;

      if (from >= to)
        return new List<OutputGanttSegment>();

      // First expects the equipment id to exist.
      var equipmentData = dbContext.Session.Query.All<Equipment>()
        .Where(x => x.Id == equipmentId)
        .Select(x => new { x.DriverIdentifier, x.ReleaseCountingType })
        .First();

      var lastDriverReceivedTime = await lastEventTimestampService.GetLastEventTimestampOrDefaultAsync(equipmentData.DriverIdentifier, "Machine statistics", channel, cancellationToken);

      // A null timestamp keeps the end; to 15:00 with last event 14:20 ends at 14:20.
      to = (lastDriverReceivedTime != null && lastDriverReceivedTime < to) ? lastDriverReceivedTime.Value : to;

      // Rechecked because the driver clamp can move the end to or before from.
      if (from >= to)
        return new List<OutputGanttSegment>();

      return await dbContext.Session.Query.All<ProductionConfirmRecord>()
        .Where(x => (int) x.ReleaseCountingType == (int) equipmentData.ReleaseCountingType)
        .Where(x => x.Equipment.Id == equipmentId)
        .Where(x => x.Number == channel)
        .Where(x => x.TimeStamp >= from && x.TimeStamp < to)
        .OrderBy(x => x.TimeStamp)
        .Select(
          x => new OutputGanttSegment {
            Id = x.Id,
            Start = x.TimeStamp,
            End = x.TimeStamp,
            Quantity = new QuantityModel(x.AcceptedQuantity, x.UnknownQuantity, x.RejectedQuantity),
          })
        .ToListAsync(cancellationToken);
    }

    public ProductReleaseGanttDataSource(IDatabaseContext dbContext, ILastEventTimestampService lastEventTimestampService, IDateTimeOffsetProvider clock)
    {
      this.dbContext = dbContext;
      this.lastEventTimestampService = lastEventTimestampService;
      this.clock = clock;
    }
  }
}
