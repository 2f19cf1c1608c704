/*
 * Streams production confirmation records for a work center by reading produced quantities from
 * the database and mapping each one to a time-point record. The schedule-aware overload replaces
 * the requested window with the schedule period. It then feeds the database stream through
 * IntersectAsync with the schedule segments. The database overload first looks up the work
 * center's current release counting type, then queries quantities filtered by the given products.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using System.Runtime.CompilerServices;
using Lanlafen.DORSANEX.Host.Analytics.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Analytics.Providers.ProductionConfirm;

public class ProductionConfirmRecordProvider
{
    private readonly IDatabaseContext dbContext;
    private readonly IDateTimeOffsetProvider clock;
    private readonly ILastEventTimestampService lastEventTimestampService;

    public async IAsyncEnumerable<ProductionConfirmRecordModel> GetRecordsAsync(
        long workCenterId,
        DateTimeOffset from,
        DateTimeOffset to,
        WorkCenterScheduleSegments? schedule,
        IReadOnlyCollection<long> productIds,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // A schedule without a period yields nothing
        if (schedule != null && schedule.Period == null)
        {
            yield break;
        }

        // When a schedule is present, its period bounds replace the caller's range. For example, a
        // 06:00–14:00 period overrides a requested 00:00–23:59 range, while a null schedule leaves
        // from and to unchanged.
        from = schedule?.Period?.Start ?? from;
        to = schedule?.Period?.End ?? to;

        var records = GetRecordsAsync(workCenterId, from, to, productIds, cancellationToken);
        if (schedule != null)
        {
            // The selector discards the schedule segment, so each pairing yields the confirmation
            // record itself.
            records = records
                .IntersectAsync(schedule.ScheduleSegments, (scheduleSegment, productionConfirm) => productionConfirm, cancellationToken);
        }

        await foreach (var record in records)
        {
            yield return record;
        }
    }

    public async IAsyncEnumerable<ProductionConfirmRecordModel> GetRecordsAsync(
        long workCenterId,
        DateTimeOffset from,
        DateTimeOffset to,
        IReadOnlyCollection<long> productIds,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // The counting-type lookup has to finish first because the quantity query takes its result
        // as the single work-center entry.
        var workCenterInfo = await DbService
            .GetWorkCenterCurrentReleaseCountingTypeAsync(dbContext, workCenterId);

        var producedQuantities = DbService.GetProducedQuantities(
            dbContext,
            new Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto.TimePeriod(from, to),
            [workCenterInfo],
            streamIds: [],
            productIds);

        await foreach (var productQuantitySinks in producedQuantities.WithCancellation(cancellationToken))
        {
            yield return new ProductionConfirmRecordModel
            { 
                Timestamp = productQuantitySinks.Period.Start,
                AcceptedQuantity = productQuantitySinks.GoodPieceQuantity,
                UnknownQuantity = productQuantitySinks.UnknownQuantity, 
                RejectedQuantity = productQuantitySinks.BadPieceQuantity
            };
        }
    }

    public ProductionConfirmRecordProvider(
        IDatabaseContext dbContext,
        IDateTimeOffsetProvider clock,
        ILastEventTimestampService lastEventTimestampService)
    {
        this.dbContext = dbContext;
        this.clock = clock;
        this.lastEventTimestampService = lastEventTimestampService;
    }
}
