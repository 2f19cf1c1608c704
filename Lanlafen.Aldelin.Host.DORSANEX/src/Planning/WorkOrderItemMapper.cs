/*
 * Builds a work order item's view model as an expression tree over the entity, reading the order,
 * the job and the product's unit through navigation links. The creator's display name comes from a
 * user-store query matched on the CreatedBy id and is null when no user matches. MeasureUnit is
 * null when the product has none.
 */
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning;

/// <summary>
/// Maps WorkOrderItem entities to WorkOrderItemViewModel.
/// </summary>
public class WorkOrderItemMapper : MapperBase<WorkOrderItem, WorkOrderItemViewModel>
{
	/// <summary>
	/// Captured by the lambda in MapExpression, which calls its GetUsersQuery to turn CreatedBy
	/// into a display name.
	/// </summary>
	private readonly IUserStore userStore;

	/// <inheritdoc />
	protected override Expression<Func<WorkOrderItem, WorkOrderItemViewModel>> MapExpression => entity => new WorkOrderItemViewModel
	{
		Id = entity.Id,
		WorkOrderId = entity.WorkOrder.Id,
		WorkOrderName = entity.WorkOrder.Name,
		JobId = entity.Job.Id,
		JobName = entity.Job.Name,
		Quantity = entity.Quantity,
		MeasureUnit = entity.WorkOrder.ProductVersion.Product.MeasureUnit != null
			? new MeasureUnitBaseModel
			{
				Name = entity.WorkOrder.ProductVersion.Product.MeasureUnit.Name,
				Symbol = entity.WorkOrder.ProductVersion.Product.MeasureUnit.Symbol
			}
			: null,
		CreatedBy = userStore.GetUsersQuery<User>(true).Where(u => u.Id == entity.CreatedBy).Select(u => u.DisplayName).FirstOrDefault(),
		CreatedOn = entity.CreatedOn,
	};

	public WorkOrderItemMapper(IUserStore userStore)
	{
		this.userStore = userStore;
	}
}
