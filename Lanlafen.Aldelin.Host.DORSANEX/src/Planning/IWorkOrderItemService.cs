/*
 * Work order item service joining grid, read and edit repository contracts with batch add,
 * add-or-update, quantity lookups and queries of possible job items for a work order or for a job.
 */
using DORSANEX.Core.DO.Repository;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning
{
    public interface IWorkOrderItemService : IGridDtoRepository<WorkOrderItemViewModel, WorkOrderItemInputModel>, IReadRepository<WorkOrderItemViewModel>, IEditRepository<WorkOrderItemInputModel, WorkOrderItemViewModel>
    {
        WorkOrderItemViewModel[]                    Add(WorkOrderItemInputModel[] models);
        WorkOrderItemViewModel                      AddOrUpdate(WorkOrderItemInputModel entity);
        /// <summary>
        /// Both quantity lookups take a work order item id and return AvailableJobQuantity.
        /// </summary>
        AvailableJobQuantity                        GetAvailableJobQuantityByWorkOrder(long workOrderItemId);
        AvailableJobQuantity                        GetAvailableWorkOrderQuantityByJob(long workOrderItemId);
        IQueryable<WorkOrderPossibleJobItem>        GetAvailableOperations(long workOrderId);
        IQueryable<WorkOrderPossibleJobItem>        GetAvailableWorkOrders(long jobId);
    }
}
