/*
 * Reads and edits shift targets: each is a plan for one operator over a time range, made of items
 * that set a quantity for a production job. The read methods build joined queries over plans,
 * items, jobs and operator output. They either turn the rows into DTOs or pass the unrun query to
 * GridRequestProcessor for grid paging. Save, Clone and Delete change the entities, then register
 * a ShiftTargetChangedDto with the notification service. Save and Clone both end by calling Get,
 * so the DTO that Get builds is what callers receive after a write.
 */
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ShiftTargetService
{
    /// <summary>
    /// Used only by Save, to turn the DTO's UserId into the operator entity; the result is
    /// null-forgiven.
    /// </summary>
    private readonly Lanlafen.Aldelin.Host.Security.IUserStore userStore;

    /// <summary>
    /// Receives one change record at the end of every Save, Clone and Delete.
    /// </summary>
    private readonly IShiftTargetNotificationService shiftTargetNotificationService;

    public ShiftTargetService(Lanlafen.Aldelin.Host.Security.IUserStore userStore, IShiftTargetNotificationService shiftTargetNotificationService)
    {
        this.userStore = userStore;
        this.shiftTargetNotificationService = shiftTargetNotificationService;
    }

    /// <summary>
    /// A plan matches when its range overlaps the period, with both ends inclusive: a plan from
    /// 08:00 to 16:00 matches a period from 16:00 to 20:00 because End equals startPeriod. There is
    /// no Distinct, so a job listed in two matching plans appears twice.
    /// </summary>
    public long[] GetJobIdsForUser(long userId, DateTimeOffset startPeriod, DateTimeOffset endPeriod)
    {
        var preResult =
            Query.All<ShiftTarget>()
                .Where(x => x.Operator.Id == userId)
                .Where(x => x.End >= startPeriod && x.Start <= endPeriod)
                .LeftJoin(
                Query.All<ShiftTargetItem>(),
                x => x,
                y => y.ShiftTarget,
                (x, y) => y.Job);

        // Plans without items yield a null job from the left join and are dropped, so an operator
        // with only empty plans gets an empty array.
        return preResult.Where(x => x != null).Select(x => x.Id).ToArray();
    }

    /// <summary>
    /// Although the return type is nullable, this method always builds a new DTO; an id that
    /// matches no plan reaches First with no rows.
    /// </summary>
    public ShiftTargetDto? Get(long id)
    {
        // The left join keeps a plan that has no items as one row with a null item. Grouping by
        // plan folds all rows into one group, and the id filter leaves at most one group.
        var preResult = 
            Query.All<ShiftTarget>()
            .Where(x => x.Id == id)
            .LeftJoin(Query.All<ShiftTargetItem>(),
            x => x,
            y => y.ShiftTarget,
            (x, y) => new { plan = x, item = y })
            .GroupBy(x => x.plan)
            .First();

        // The null-item row that an empty plan produces is filtered out below, so such a plan gets
        // an empty Items array instead of one blank entry.
        return new ShiftTargetDto
        {
            Id = preResult.Key.Id,
            StartDate = preResult.Key.Start,
            EndDate = preResult.Key.End,
            UserId = preResult.Key.Operator.Id,
            Items = preResult
            .Where(x => x.item != null)
            .Select(x => new ShiftTargetItemDto
            {
                Id = x.item!.Id,
                JobId = x.item.Job.Id,
                Quantity = x.item.Quantity,
                ShiftTargetId = preResult.Key.Id
            })
            .ToArray()
        };
    }

    /// <summary>
    /// Each item row is repeated once for every output row of its job, so the aggregates below work
    /// on the joined rows. For example, an item of quantity 10 whose job has 3 outputs gives 3
    /// rows. Distinct keeps PlannedQuantity at 10 instead of 30, while ActualQuantity adds Accepted
    /// plus Undefined from all 3 outputs. JobsCount, StartedJobsCount and CompletedJobsCount all
    /// count rows that carry a job, so they grow together.
    /// </summary>
    public GridRequestResult<ShiftTargetGridItem> GetGrid(GridRequestOptions gridRequestOptions)
    {
        // Status is decided in order. No job rows gives Created. Any started row gives Started,
        // even if other jobs are completed. All rows completed gives Completed. Anything else
        // gives Scheduled. For example, 3 jobs with 0 started and 2 completed is Scheduled.
        var result =
            Query.All<ShiftTarget>()
            .LeftJoin(
              Query.All<ShiftTargetItem>(),
                x => x,
                y => y.ShiftTarget,
                (x, y) => new { plan = x, item = y })
            .LeftJoin(
                Query.All<ProductionJob>(),
                x => x.item.Job,
                y => y,
                (x, y) => new { x.plan, x.item, job = y })
            .LeftJoin(
                Query.All<OperatorEquipmentJobOutput>(),
                x => x.item.Job,
                y => y.Job,
                (x, y) => new { x.plan, x.item, x.job, output = y })
            .GroupBy(x => x.plan)
            .Select(x => new
            {
                Id = x.Key.Id,
                StartDate = x.Key.Start,
                EndDate = x.Key.End,
                UserName = x.Key.Operator.DisplayName,
                PlannedQuantity = x.Select(y => y.item).Distinct().Sum(y => y.Quantity),
                ActualQuantity = x.Select(y => y.output.Quantity.Accepted + y.output.Quantity.Undefined).Sum(),
                IsImported = x.Key.ExternalIdentifier != null,
                JobsCount = x.Select(y => y.job).Count(y => y != null),
                StartedJobsCount = x.Count(y => y.job.Status == JobStatus.Started),
                CompletedJobsCount = x.Count(y => y.job.Status == JobStatus.Completed),
            })
            .Select(x => new ShiftTargetGridItem
            {
                Id = x.Id,
                StartDate = x.StartDate,
                EndDate = x.EndDate,
                UserName = x.UserName,
                Status = x.JobsCount == 0 ? ShiftTargetStatus.Created :
                    x.StartedJobsCount > 0 ? ShiftTargetStatus.Started :
                      x.CompletedJobsCount == x.JobsCount ? ShiftTargetStatus.Completed :
                      ShiftTargetStatus.Scheduled,
                PlannedQuantity = x.PlannedQuantity,
                ActualQuantity = x.ActualQuantity,
                IsImported = x.IsImported,
            });

        // The projection is passed on unmaterialized, so the grid options sort, filter and page it
        // as ShiftTargetGridItem fields.
        return GridRequestProcessor.ToGridRequestResult(result, gridRequestOptions);
    }

    /// <summary>
    /// Produces one row per item of the plan, so a job that two items of the same plan reference is
    /// listed twice. The casts to long? let a missing equipment, stage or product version come out
    /// as a null id.
    /// </summary>
    public GridRequestResult<JobForShiftTargetDto> GetJobsGrid(long shiftTargetId, GridRequestOptions gridRequestOptions)
    {
        var jobsQuery =
            Query.All<ShiftTargetItem>()
              .Where(x => x.ShiftTarget.Id == shiftTargetId)
                .LeftJoin(
                    Query.All<ProductionJob>(),
                    x => x.Job,
                    y => y,
                    (x, y) => new { item = x, job = y })
                .Select(x => new JobForShiftTargetDto
                {
                    Id = x.job.Id,
                    Name = x.job.Name,
                    ProductionType = x.job.ProductionType,
                    EquipmentId = (long?)x.job.Equipment.Id,
                    TechnologyStageId = (long?)x.job.TechnologyStage.Id,
                    PlannedStart = x.job.PlannedStart,
                    PlannedEnd = x.job.PlannedEnd,
                    ProductVersionId = (long?)x.job.ProductVersion.Id,
                    ProductVersionName = x.job.ProductVersion.Name,
                    PlannedQuantity = x.job.PlannedCount
                });

        return GridRequestProcessor.ToGridRequestResult(jobsQuery, gridRequestOptions);
    }

    /// <summary>
    /// Offers candidate jobs together with how much of each is already planned. With an empty
    /// excludeJobIds array, Contains is false for every job, so all jobs are listed.
    /// </summary>
    public GridRequestResult<JobForShiftTargetDto> GetJobsForNewPlan(long[] excludeJobIds, GridRequestOptions gridRequestOptions)
    {
        // used adds up the item quantities for the job across every plan. For example,
        // PlannedCount 100 with items of 30 and 50 gives used 80 and RemainingQuantity 20. Items
        // adding up to 120 would give -20, because nothing clamps the value.
        var jobsQuery =
            Query.All<ProductionJob>()
                .Where(x => !excludeJobIds.Contains(x.Id))
                .Select(x => new
                {
                    job = x,
                    used = Query.All<ShiftTargetItem>().Where(y => y.Job == x).Sum(y => y.Quantity)
                })
                .Select(x => new JobForShiftTargetDto
                {
                    Id = x.job.Id,
                    Name = x.job.Name,
                    ProductionType = x.job.ProductionType,
                    EquipmentId = (long?)x.job.Equipment.Id,
                    TechnologyStageId = (long?)x.job.TechnologyStage.Id,
                    PlannedStart = x.job.PlannedStart,
                    PlannedEnd = x.job.PlannedEnd,
                    ProductVersionId = (long?)x.job.ProductVersion.Id,
                    ProductVersionName = x.job.ProductVersion.Name,
                    PlannedQuantity = x.job.PlannedCount,
                    UsedInOtherPlansQuantity = x.used,
                    RemainingQuantity = x.job.PlannedCount - x.used
                });

        return GridRequestProcessor.ToGridRequestResult(jobsQuery, gridRequestOptions);
    }

    /// <summary>
    /// Unlike the grid methods, this one runs the query itself and returns a loaded array.
    /// ShiftTargetId comes from the argument rather than from the row.
    /// </summary>
    public ShiftTargetItemWithJobDto[] GetItems(long shiftTargetId)
    {
        var jobsQuery =
            Query.All<ShiftTargetItem>()
              .Where(x => x.ShiftTarget.Id == shiftTargetId)
                .LeftJoin(
                    Query.All<ProductionJob>(),
                    x => x.Job,
                    y => y,
                    (x, y) => new { item = x, job = y })
                .Select(x => new ShiftTargetItemWithJobDto
                {
                    Id = x.item.Id,
                    Job = new JobForShiftTargetDto
                    {
                        Id = x.job.Id,
                        Name = x.job.Name,
                        ProductionType = x.job.ProductionType,
                        EquipmentId = (long?)x.job.Equipment.Id,
                        TechnologyStageId = (long?)x.job.TechnologyStage.Id,
                        PlannedStart = x.job.PlannedStart,
                        PlannedEnd = x.job.PlannedEnd,
                        ProductVersionId = (long?)x.job.ProductVersion.Id,
                        ProductVersionName = x.job.ProductVersion.Name,
                        PlannedQuantity = x.job.PlannedCount,
                        MeasureUnit = x.job.ProductVersion.Product.MeasureUnit != null
                            ? new MeasureUnitBaseModel
                            {
                                Name = x.job.ProductVersion.Product.MeasureUnit.Name,
                                Symbol = x.job.ProductVersion.Product.MeasureUnit.Symbol
                            }
                            : null
                    },
                    ShiftTargetId = shiftTargetId,
                    Start = x.item.Start,
                    End = x.item.End,
                    Quantity = x.item.Quantity
                });

        var jobs = jobsQuery.ToArray();

        return jobs;
    }

    /// <summary>
    /// The steps run in order: load or create the plan, overwrite its header, delete items that are
    /// no longer wanted, add or update the DTO's items, notify, then reload.
    /// </summary>
    public ShiftTargetDto Save(ShiftTargetDto shiftTargetDto)
    {
        // This user is passed only to the constructor when a new plan is created.
        var user = userStore.GetUser<DorsanexUser>(shiftTargetDto.UserId, false)!;

        long? previousUserId;

        // A null Id creates a new plan; any other Id loads the existing plan.
        var shiftTarget = shiftTargetDto.Id == null
            ? new ShiftTarget(user, shiftTargetDto.StartDate, shiftTargetDto.EndDate)
            : Query.Single<ShiftTarget>(shiftTargetDto.Id);

        // Captured before Operator is overwritten so listeners can tell which user lost the plan;
        // null for a new plan.
        previousUserId = shiftTargetDto.Id != null ? shiftTarget.Operator.Id : null;

        shiftTarget.Start = shiftTargetDto.StartDate;
        shiftTarget.End = shiftTargetDto.EndDate;
        // Also applied to a newly created plan, whose constructor already received the same user.
        shiftTarget.Operator = userStore.GetUser<DorsanexUser>(shiftTargetDto.UserId, false)!;

        // This first pass looks only at items stored for the plan; adding and updating happen in
        // the second pass below.
        foreach (var item in Query.All<ShiftTargetItem>().Where(x => x.ShiftTarget == shiftTarget))
        {
            // An existing item survives only if the DTO lists it with a positive quantity;
            // omitting it, or sending zero or a negative quantity, deletes it.
            if (!shiftTargetDto.Items.Any(x => x.Id == item.Id && x.Quantity > 0m))
            {
                // The item is fetched again by id and that instance is removed, not the loop
                // variable.
                Query.Single<ShiftTargetItem>(item.Id).Remove();
            }
        }

        // Second pass over the DTO's items. An item with an Id that has a positive quantity is
        // updated; an item with an Id that has a zero or negative quantity was already deleted in
        // the first pass.
        foreach (var item in shiftTargetDto.Items)
        {
            if (item.Id == null)
            {
                // New items with zero or negative quantity are ignored rather than stored,
                // matching the removal rule above.
                if (item.Quantity > 0m)
                {
                    // The job is looked up by the DTO's JobId and null-forgiven; the new item is
                    // linked to the plan through its constructor.
                    new ShiftTargetItem(Query.Single<Job>(item.JobId)!, shiftTarget, item.Start, item.End, item.Quantity);
                }
            }
            else if (item.Quantity > 0m)
            {
                // An existing item keeps its current job: only Start, End and Quantity are copied,
                // and the DTO's JobId is not used here.
                var shiftTargetItem = Query.Single<ShiftTargetItem>(item.Id);
                // Touches the Job reference before the item's fields are changed; the value is
                // discarded on purpose.
                _ = shiftTargetItem.Job;
                shiftTargetItem.Start = item.Start;
                shiftTargetItem.End = item.End;
                shiftTargetItem.Quantity = item.Quantity;
            }
        }

        // Sent for both create and update, carrying the old and new operator ids.
        var shiftTargetChanged = new ShiftTargetChangedDto(shiftTarget.Id, previousUserId, shiftTarget.Operator.Id);
        shiftTargetNotificationService.Register(shiftTargetChanged);

        // Re-reads the plan through Get so the result reflects items removed, added or updated
        // above; Get calls First, so the plan must exist by now.
        return Get(shiftTarget.Id)!;
    }

    /// <summary>
    /// Copies the operator, the start, the end and the ExternalIdentifier. Because of the
    /// identifier, a clone of an imported plan also shows IsImported in GetGrid.
    /// </summary>
    public ShiftTargetDto Clone(long shiftDailyPlanId)
    {
        var currentShiftDailyPlan = Query.Single<ShiftTarget>(shiftDailyPlanId);

        var operatorId = currentShiftDailyPlan.Operator.Id;

        // Only the plan header is copied; its items are not, so the clone starts empty.
        var shiftTarget = new ShiftTarget(currentShiftDailyPlan.Operator, currentShiftDailyPlan.Start, currentShiftDailyPlan.End, currentShiftDailyPlan.ExternalIdentifier);

        // The notification names the source plan's id, not the new clone's id.
        var shiftTargetChanged = new ShiftTargetChangedDto(currentShiftDailyPlan.Id, operatorId, operatorId);
        shiftTargetNotificationService.Register(shiftTargetChanged);

        // Because no items were copied, the returned DTO has an empty Items array.
        return Get(shiftTarget.Id)!;
    }

    /// <summary>
    /// Both the previous and the new user id in the notification are the removed plan's operator.
    /// </summary>
    public void Delete(long shiftDailyPlanId)
    {
        var shiftTarget = Query.Single<ShiftTarget>(shiftDailyPlanId);

        var operatorId = shiftTarget.Operator.Id;
        // Built before Remove so the id and operator are read while the entity still exists.
        var shiftTargetChanged = new ShiftTargetChangedDto(shiftTarget.Id, operatorId, operatorId);

        shiftTarget.Remove();

        // Listeners are notified only after removal has been requested.
        shiftTargetNotificationService.Register(shiftTargetChanged);
    }
}
