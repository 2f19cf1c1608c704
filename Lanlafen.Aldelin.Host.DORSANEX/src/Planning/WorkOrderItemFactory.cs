/*
 * Builds and updates work order items, each of which links one work order to one production job.
 * Both ids are required and are resolved through the session. A missing entity throws
 * EntityNotFoundException.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning;

public class WorkOrderItemFactory<TDto> : EntityFactoryBase<WorkOrderItem, TDto> where TDto: WorkOrderItemInputModel, IIdContainer
{
	public WorkOrderItemFactory(IDatabaseContext databaseContext) : base(databaseContext)
	{
	}

	protected override WorkOrderItem ConstructEntity(TDto dto)
	{
		var workOrder = Session.Query.SingleOrDefault<WorkOrder>(dto.WorkOrderId) ?? throw new EntityNotFoundException<WorkOrder>(dto.WorkOrderId);
		var prodJob = Session.Query.SingleOrDefault<ProductionJob>(dto.JobId) ?? throw new EntityNotFoundException<ProductionJob>(dto.JobId);

		return new WorkOrderItem(workOrder, prodJob);
	}

	protected override void InternalUpdate(WorkOrderItem entity, TDto dto, bool isCreation)
	{
		// Both references are looked up again on every update, so an update can move the item to
		// another work order or job.
		entity.WorkOrder = Session.Query.SingleOrDefault<WorkOrder>(dto.WorkOrderId) ?? throw new EntityNotFoundException<WorkOrder>(dto.WorkOrderId);
		entity.Job = Session.Query.SingleOrDefault<ProductionJob>(dto.JobId) ?? throw new EntityNotFoundException<ProductionJob>(dto.JobId);
		entity.Quantity = dto.Quantity;
	}
}
