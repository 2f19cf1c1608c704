using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.DO.Context;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;

namespace Lanlafen.DORSANEX.Host.Analytics.Core
{
  /// <summary>
  /// The produced-quantity queries ProductionConfirmRecordProvider calls, written from that caller
  /// over the host's ProductionConfirmRecord journal.
  /// </summary>
  public static class DbService
  {
    /// <summary>
    /// A work center with the release counting type it has now.
    /// </summary>
    public readonly record struct WorkCenterReleaseCountingInfo(long WorkCenterId, ReleaseCountingType ReleaseCountingType);

    /// <summary>
    /// Quantities confirmed over one period.
    /// </summary>
    public readonly record struct ProducedQuantity(TimePeriod Period, decimal GoodPieceQuantity, decimal UnknownQuantity, decimal BadPieceQuantity);

    /// <summary>
    /// Throws EquipmentNotFoundException for an unknown work center.
    /// </summary>
    public static async Task<WorkCenterReleaseCountingInfo> GetWorkCenterCurrentReleaseCountingTypeAsync(IDatabaseContext dbContext, long workCenterId)
    {
      var releaseCountingType = await dbContext.Session.Query.All<Equipment>()
        .Where(x => x.Id == workCenterId)
        .Select(x => (ReleaseCountingType?)x.ReleaseCountingType)
        .FirstOrDefaultAsync(CancellationToken.None)
        ?? throw new EquipmentNotFoundException(workCenterId);
      return new WorkCenterReleaseCountingInfo(workCenterId, releaseCountingType);
    }

    /// <summary>
    /// One item per production confirmation of the given work centers in [Start, End), counted the
    /// way each work center counts releases now, in time order; the item's period is the
    /// confirmation's instant. An empty product list means all products. The host keeps no
    /// production streams, so only an empty stream list can match.
    /// </summary>
    public static async IAsyncEnumerable<ProducedQuantity> GetProducedQuantities(
      IDatabaseContext dbContext,
      TimePeriod period,
      IReadOnlyCollection<WorkCenterReleaseCountingInfo> workCenters,
      IReadOnlyCollection<long> streamIds,
      IReadOnlyCollection<long> productIds,
      [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
      if (streamIds.Count > 0)
        yield break;

      foreach (var workCenter in workCenters)
      {
        var records = dbContext.Session.Query.All<ProductionConfirmRecord>()
          .Where(x => x.Equipment.Id == workCenter.WorkCenterId
                      && x.ReleaseCountingType == workCenter.ReleaseCountingType
                      && x.TimeStamp >= period.Start && x.TimeStamp < period.End);
        if (productIds.Count > 0)
          records = records.Where(x => x.ProgramRecord != null && x.ProgramRecord.ProductVersion != null
                                       && productIds.Contains(x.ProgramRecord.ProductVersion.Product.Id));

        await foreach (var record in records.OrderBy(x => x.TimeStamp).AsAsyncEnumerable().WithCancellation(cancellationToken))
        {
          yield return new ProducedQuantity(new TimePeriod(record.TimeStamp, record.TimeStamp),
            record.AcceptedQuantity, record.UnknownQuantity, record.RejectedQuantity);
        }
      }
    }
  }
}
