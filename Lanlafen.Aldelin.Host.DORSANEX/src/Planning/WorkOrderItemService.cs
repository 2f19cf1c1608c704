/*
 * Splits quantities between work orders and production jobs through work order items, where each
 * item links one order to one job with a quantity. A completed job can give the sum of its
 * accepted, undefined and rejected actual quantities; any other job can give its planned count. An
 * order can take its Quantity. AddOrUpdate sizes a new or existing item by what both sides still
 * have after their other items. The query methods report those same remaining amounts or list
 * candidate pairs, and saving and mapping go through the inherited repository's Add and Update.
 */
using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Notification;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning;

/// <summary>
/// Work order item <see langword="service"/>
/// </summary>
public class WorkOrderItemService(
    IEntityFactory<WorkOrderItem, WorkOrderItemInputModel> factory,
    IDatabaseContext dbContext,
    IMapperBase<WorkOrderItem, WorkOrderItemViewModel> mapper,
    ILocalizationService localizer,
    INotificationService<WorkOrderItemViewModel> notificationService)
    : GridDtoRepository<WorkOrderItem, WorkOrderItemViewModel, WorkOrderItemInputModel>(dbContext, factory, mapper,
        notificationService), IWorkOrderItemService
{
    /// <summary>
    /// Used only to translate the two allocation error messages in AddOrUpdate.
    /// </summary>
    private readonly ILocalizationService localizer = localizer;

    /// <summary>
    /// Adds the current instance
    /// </summary>
    /// <param name="models">Adding entities</param>
    /// <returns>Returns collection of converted domain objects to corresponding view models</returns>
    public WorkOrderItemViewModel[] Add(WorkOrderItemInputModel[] models) => models.Select(AddOrUpdate).ToArray();

    /// <param name="entity">Adding entity</param>
    /// <returns>Returns converted domain object to corresponding view model</returns>
    public WorkOrderItemViewModel AddOrUpdate(WorkOrderItemInputModel entity)
    {
        // Both lookups throw before any quantity math, so an unknown id never produces an item.
        var workOrder = Query.SingleOrDefault<WorkOrder>(entity.WorkOrderId)
                        ?? throw new EntityNotFoundException<WorkOrder>(entity.WorkOrderId);
        var job = Query.SingleOrDefault<ProductionJob>(entity.JobId)
                  ?? throw new EntityNotFoundException<ProductionJob>(entity.JobId);

        // Capacity example: a completed job with 8 accepted, 1 undefined and 1 rejected gives 10,
        // whatever its PlannedCount is.
        var jobQuantity = job.Status == JobStatus.Completed
            ? job.ActualQuantity.Accepted + job.ActualQuantity.Undefined + job.ActualQuantity.Rejected
            : job.PlannedCount;
        var workOrderQuantity = workOrder.Quantity;

        // A single query loads every item that touches this order or this job, as ids and quantity
        // only.
        var sameOrdersAndJobs = Query.All<WorkOrderItem>().Where(x => x.WorkOrder == workOrder || x.Job == job)
            .Select(x => new { x.Id, workOrderId = x.WorkOrder.Id, jobId = x.Job.Id, x.Quantity }).ToArray();


        // Items on this order for other jobs; the pair's own item is excluded, so its old quantity
        // is not counted against itself. Example: order 100 with 60 on other jobs leaves 40.
        var possibleWorkOrderQnt = workOrderQuantity - sameOrdersAndJobs
            .Where(x => x.jobId != entity.JobId).Sum(x => x.Quantity);
        // Items on this job for other orders. Example: job 50 with 35 on other orders leaves 15.
        var possibleJobqnt = jobQuantity - sameOrdersAndJobs
            .Where(x => x.workOrderId != entity.WorkOrderId).Sum(x => x.Quantity);
        // SingleOrDefault throws if the pair has more than one item, so the code relies on at most
        // one item per order and job.
        var entityToUpdate = sameOrdersAndJobs
            .SingleOrDefault(x => x.workOrderId == entity.WorkOrderId && x.jobId == entity.JobId);

        if (entityToUpdate != null)
        {
            // Copying the existing id makes the base Update overwrite that item rather than add a
            // second one.
            entity.Id = entityToUpdate.Id;
        }

        // The caller's quantity is replaced: the item always takes the smaller remaining amount,
        // for example min(40, 15) = 15.
        entity.Quantity = Math.Min(possibleWorkOrderQnt, possibleJobqnt);

        // When both sides are exhausted the order is reported first. A negative result from
        // earlier over-allocation is treated as exhausted too.
        if (entity.Quantity <= 0 && possibleWorkOrderQnt <= 0)
        {
            throw new InvalidOperationException(localizer.Translate("orderIsFullyProvisioned"));
        }

        if (entity.Quantity <= 0)
        {
            // Reached when the order still has room but the job has none, for example order room
            // 40 and job room 0.
            throw new InvalidOperationException(localizer.Translate("jobIsFullyDistributed"));
        }

        // The pair's existence decides between update and insert, both handled by the base
        // repository.
        return entityToUpdate != null
            ? base.Update(entity)
            : base.Add(entity);
    }

    /// <summary>
    /// Order-side view: total is the order quantity, remain is what the order has left outside this
    /// job, and possible is what the job has left outside this order. Example: order 100 with 60 on
    /// other jobs and job 50 with 35 on other orders gives 100, 40 and 15.
    /// </summary>
    public AvailableJobQuantity GetAvailableJobQuantityByWorkOrder(long workOrderItemId)
    {
        var workOrderItem = Query.SingleOrDefault<WorkOrderItem>(workOrderItemId)
                            ?? throw new EntityNotFoundException<WorkOrderItem>(workOrderItemId);
        var workOrder = workOrderItem.WorkOrder;
        var job = workOrderItem.Job;
        var jobQuantity = job.Status == JobStatus.Completed
            ? job.ActualQuantity.Accepted + job.ActualQuantity.Undefined + job.ActualQuantity.Rejected
            : job.PlannedCount;

        // The item itself drops out of both sums through the Job != job and WorkOrder != workOrder
        // filters below.
        var workOrderItems = Query.All<WorkOrderItem>().Where(i => i.WorkOrder == workOrder).ToArray();
        var jobItems = Query.All<WorkOrderItem>().Where(i => i.Job == job).ToArray();

        var availableJobQuantity = new AvailableJobQuantity
        {
            JobId = job.Id, WorkOrderId = workOrder.Id, TotalQuantity = workOrder.Quantity,
            RemainQuantity = workOrder.Quantity - workOrderItems.Where(i => i.Job != job).Sum(i => i.Quantity),
            PossibleToUseQuantity = jobQuantity - jobItems.Where(i => i.WorkOrder != workOrder).Sum(i => i.Quantity)
        };

        return availableJobQuantity;
    }

    /// <summary>
    /// Job-side mirror of the method above: total is the job capacity and the remain and possible
    /// sides swap. The same example gives 50, 15 and 40.
    /// </summary>
    public AvailableJobQuantity GetAvailableWorkOrderQuantityByJob(long workOrderItemId)
    {
        var workOrderItem = Query.SingleOrDefault<WorkOrderItem>(workOrderItemId)
                            ?? throw new EntityNotFoundException<WorkOrderItem>(workOrderItemId);
        var workOrder = workOrderItem.WorkOrder;
        var job = workOrderItem.Job;
        var jobQuantity = job.Status == JobStatus.Completed
            ? job.ActualQuantity.Accepted + job.ActualQuantity.Undefined + job.ActualQuantity.Rejected
            : job.PlannedCount;

        var workOrderItems = Query.All<WorkOrderItem>().Where(i => i.WorkOrder == workOrder).ToArray();
        var jobItems = Query.All<WorkOrderItem>().Where(i => i.Job == job).ToArray();

        var availableJobQuantity = new AvailableJobQuantity
        {
            JobId = job.Id, WorkOrderId = workOrder.Id, TotalQuantity = jobQuantity,
            RemainQuantity = jobQuantity - jobItems.Where(i => i.WorkOrder != workOrder).Sum(i => i.Quantity),
            PossibleToUseQuantity = workOrder.Quantity - workOrderItems.Where(i => i.Job != job).Sum(i => i.Quantity)
        };

        return availableJobQuantity;
    }

    /// <summary>
    /// Production jobs of the work order's product version that are not in the order yet and still
    /// have quantity to give; Quantity is what the job can still give (sized as in AddOrUpdate).
    /// </summary>
    public IQueryable<WorkOrderPossibleJobItem> GetAvailableOperations(long workOrderId)
    {
        var workOrder = Query.SingleOrDefault<WorkOrder>(workOrderId)
                        ?? throw new EntityNotFoundException<WorkOrder>(workOrderId);
        // Every item in the store is loaded unfiltered; it serves both the membership test and the
        // per-job sums.
        var items = Query.All<WorkOrderItem>()
            .Select(x => new { workOrderId = x.WorkOrder.Id, jobId = x.Job.Id, x.Quantity }).ToArray();

        // ToArray moves work into memory so the checks against the loaded items run locally, and
        // AsQueryable only wraps that in-memory result. Jobs already in this order are skipped, so
        // the subtracted sum covers this job's items on other orders only.
        return Query.All<ProductionJob>()
            .Where(x => x.ProductVersion == workOrder.ProductVersion)
            .ToArray()
            .Where(x => !items.Any(i => i.workOrderId == workOrder.Id && i.jobId == x.Id))
            .Select(x => new WorkOrderPossibleJobItem
            {
                WorkOrderId = workOrder.Id,
                WorkOrderName = workOrder.Name,
                JobId = x.Id,
                JobName = x.Name,
                Quantity = (x.Status == JobStatus.Completed
                        ? x.ActualQuantity.Accepted + x.ActualQuantity.Undefined + x.ActualQuantity.Rejected
                        : x.PlannedCount)
                    - items.Where(i => i.jobId == x.Id).Sum(i => i.Quantity),
                MeasureUnit = GetMeasureUnit(workOrder.ProductVersion)
            })
            .Where(x => x.Quantity > 0)
            .AsQueryable();
    }

    /// <summary>
    /// Work orders of the job's product version that do not hold the job yet and can still take
    /// quantity; Quantity is what the order can still take.
    /// </summary>
    public IQueryable<WorkOrderPossibleJobItem> GetAvailableWorkOrders(long jobId)
    {
        var job = Query.SingleOrDefault<ProductionJob>(jobId)
                  ?? throw new EntityNotFoundException<ProductionJob>(jobId);
        // Same unfiltered load as in GetAvailableOperations, reused for the membership test and
        // the per-order sums.
        var items = Query.All<WorkOrderItem>()
            .Select(x => new { workOrderId = x.WorkOrder.Id, jobId = x.Job.Id, x.Quantity }).ToArray();

        // Orders that already hold this job are skipped. Each order's remaining room subtracts all
        // of its items, and zero or negative results are dropped.
        return Query.All<WorkOrder>()
            .Where(x => x.ProductVersion == job.ProductVersion)
            .ToArray()
            .Where(x => !items.Any(i => i.workOrderId == x.Id && i.jobId == job.Id))
            .Select(x => new WorkOrderPossibleJobItem
            {
                WorkOrderId = x.Id,
                WorkOrderName = x.Name,
                JobId = job.Id,
                JobName = job.Name,
                Quantity = x.Quantity - items.Where(i => i.workOrderId == x.Id).Sum(i => i.Quantity),
                MeasureUnit = GetMeasureUnit(job.ProductVersion)
            })
            .Where(x => x.Quantity > 0)
            .AsQueryable();
    }

    private static MeasureUnitBaseModel GetMeasureUnit(ProductVersion productVersion)
    {
        // A null product version or a missing unit gives a null model instead of one with empty
        // fields.
        var measureUnit = productVersion?.Product.MeasureUnit;
        return measureUnit != null
            ? new MeasureUnitBaseModel { Name = measureUnit.Name, Symbol = measureUnit.Symbol }
            : null;
    }
}
