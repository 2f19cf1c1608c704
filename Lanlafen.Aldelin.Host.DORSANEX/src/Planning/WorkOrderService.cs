/*
 * Extends the work order grid repository with dependency chains and cloning. Each work order links
 * forward to at most one other through DependentWorkOrder, and several may link to the same one.
 * GetAllNext follows the forward links, while GetAllPrevious gathers everything that leads into a
 * work order. Cloning copies a work order together with its nested WorkOrders.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Notification;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Lanlafen.Aldelin.Host.DORSANEX.Planning;

public class WorkOrderService : GridDtoRepository<WorkOrder, WorkOrderViewModel, WorkOrderInputModel>
{
	private readonly ILocalizationService<LocalizationResources> commonLocalizer;

	#region PrivateMethods

	private WorkOrder GetEntity(long workOrderId) => dbContext.Session.Query.SingleOrDefault<WorkOrder>(workOrderId)
		?? throw new EntityNotFoundException<WorkOrder>(workOrderId);

	/// <summary>
	/// Recurses over the direct predecessors, and Union drops duplicates. Example: if A and B link
	/// to C and D links to A, then GetAllPrevious(C) yields A, B and D.
	/// </summary>
	private IEnumerable<WorkOrder> GetAllPrevious(WorkOrder? workOrder)
	{
		if (workOrder == null) return Array.Empty<WorkOrder>();
		var prev = dbContext.Session.Query.All<WorkOrder>().Where(wo => wo.DependentWorkOrder == workOrder);
		return prev.Union(prev.SelectMany(GetAllPrevious));
	}

	/// <summary>
	/// Walks the single forward chain. For C→D→E, GetAllNext(C) yields D and E.
	/// </summary>
	private IEnumerable<WorkOrder> GetAllNext(WorkOrder? workOrder)
	{
		if (workOrder == null || workOrder.DependentWorkOrder == null) return Array.Empty<WorkOrder>();
		var array = new[] { workOrder.DependentWorkOrder };
		return array.Union(array.SelectMany(GetAllNext));
	}

	#endregion PrivateMethods

	#region PublicMethods

	/// <summary>
	/// A candidate must not be this work order, must have no forward link yet, and must not lie
	/// downstream of this one. Linking it therefore can't close a loop back here.
	/// </summary>
	public IQueryable<WorkOrderViewModel> GetAvailableDependencies(long workOrderId)
	{
		var workOrder = GetEntity(workOrderId);
		var dependencies = GetAllNext(workOrder).ToArray();
		var previous = dbContext.Session.Query.All<WorkOrder>()
			.Where(wo => wo.Id != workOrderId)
			.Where(wo => wo.DependentWorkOrder == null)
			.Where(wo => !Enumerable.Contains(dependencies, wo));
		return entityMapper.MapQuery(previous);
	}

	/// <summary>
	/// Points the dependency at this work order and replaces any link it had before.
	/// </summary>
	public void AddDependency(long workOrderId, long dependencyWorkOrderId)
	{
		var workOrder = GetEntity(workOrderId);
		var depWorkOrder = GetEntity(dependencyWorkOrderId);
		depWorkOrder.DependentWorkOrder = workOrder;
	}

	public void Delete(long[] workOrders)
	{
		foreach (var workOrder in workOrders)
		{
			Delete(workOrder);
		}
	}

	/// <summary>
	/// Removes every predecessor but keeps the work order itself. ToArray materializes the set
	/// before any removal runs.
	/// </summary>
	public void RemoveSubtree(long workOrderId)
	{
		var workOrder = GetEntity(workOrderId);
		var subtree = GetAllPrevious(workOrder).ToArray();

		foreach (var wo in subtree)
		{
			wo.Remove();
		}
	}

	public void RemoveDependency(long dependencyWorkOrderId)
	{
		var depWorkOrder = GetEntity(dependencyWorkOrderId);
		depWorkOrder.DependentWorkOrder = null;
	}

	public WorkOrderViewModel Clone(long workOrderId)
	{
		var clone = CloneEntity(workOrderId);

		return entityMapper.Map(clone);
	}

	/// <summary>
	/// Reads existing names that start with this name, ignoring case, so GetCopyName can choose a
	/// name not yet taken.
	/// </summary>
	private WorkOrder CloneEntity(long workOrderId)
	{
		var entity = dbContext.Session.Query.Single<WorkOrder>(workOrderId);
		var instanceName = entity.Name;
		var queryName = dbContext.Session.Query.All<WorkOrder>().Where(x => x.Name.ToLower().StartsWith(instanceName.ToLower())).Select(x => x.Name);
		var clone = new WorkOrder(entity.Name.GetCopyName(queryName, commonLocalizer), entity.ProductVersion)
		{
			ProductionOrder = entity.ProductionOrder,
			TechnologyVersion = entity.TechnologyVersion,
			Quantity = entity.Quantity,
			Comment = entity.Comment,
			DependentWorkOrder = entity.DependentWorkOrder
		};

		// Children are cloned recursively by id, and each clone is added to the new parent's
		// WorkOrders.
		var ids = entity.WorkOrders.Select(workOrder => workOrder.Id).ToArray();

		foreach (var id in ids)
		{
			var cloneWorkOrder = CloneEntity(id);
			clone.WorkOrders.Add(cloneWorkOrder);
		}

		return clone;
	}

	public WorkOrderService(
		IEntityFactory<WorkOrder, WorkOrderInputModel> entityFactory,
		IDatabaseContext dbContext,
		IMapperBase<WorkOrder, WorkOrderViewModel> entityMapper,
		INotificationService<WorkOrderViewModel> notificationService,
		ILocalizationService<LocalizationResources> commonLocalizer)
		: base(dbContext, entityFactory, entityMapper, notificationService)
	{
		this.commonLocalizer = commonLocalizer;
	}

	#endregion PublicMethods
}
