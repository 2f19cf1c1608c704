/*
 * Builds a work order's view model as an expression tree over the entity and its links. Optional
 * links (production order, dependent order, technology version and the product's unit) become
 * nulls when absent. Product version and product are read without a null guard. Imported is
 * derived from whether an external identifier is set. The creator's display name comes from a
 * user-store query matched on the CreatedBy id and is null when no user matches.
 */
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning;

/// <summary>
/// Maps WorkOrder entities to WorkOrderViewModel.
/// </summary>
public class WorkOrderMapper : MapperBase<WorkOrder, WorkOrderViewModel>
{
	/// <summary>
	/// Captured by the lambda in MapExpression, whose GetUsersQuery call resolves CreatedBy into a
	/// display name.
	/// </summary>
	private readonly IUserStore userStore;

	/// <inheritdoc />
	protected override Expression<Func<WorkOrder, WorkOrderViewModel>> MapExpression => entity => new WorkOrderViewModel
	{
		Id = entity.Id,
		ExternalIdentifier = entity.ExternalIdentifier,
		Name = entity.Name,
		ProductionOrderId = entity.ProductionOrder != null ? entity.ProductionOrder.Id : (long?)null,
		ProductionOrderName = entity.ProductionOrder != null ? entity.ProductionOrder.Name : null,
		DependentWorkOrderId = entity.DependentWorkOrder != null ? entity.DependentWorkOrder.Id : (long?)null,
		DependentWorkOrderName = entity.DependentWorkOrder != null ? entity.DependentWorkOrder.Name : null,
		ProductVersionId = entity.ProductVersion.Id,
		ProductId = entity.ProductVersion.Product.Id,
		ProductName = entity.ProductVersion.Product.Name,
		MeasureUnit = entity.ProductVersion.Product.MeasureUnit != null
			? new MeasureUnitBaseModel
			{
				Name = entity.ProductVersion.Product.MeasureUnit.Name,
				Symbol = entity.ProductVersion.Product.MeasureUnit.Symbol
			}
			: null,
		TechnologyVersionId = entity.TechnologyVersion != null ? entity.TechnologyVersion.Id : (long?)null,
		TechnologyName = entity.TechnologyVersion != null ? entity.TechnologyVersion.Name : null,
		Quantity = entity.Quantity,
		Comment = entity.Comment,
		// Imported is not stored: in queries it stands for a set external identifier (WorkOrderCompilers).
		Imported = entity.ExternalIdentifier != null,
		CreatedBy = userStore.GetUsersQuery<User>(true).Where(u => u.Id == entity.CreatedBy).Select(u => u.DisplayName).FirstOrDefault(),
		CreatedOn = entity.CreatedOn,
	};

	/// <summary>
	/// The store comes in here and is kept in a readonly field, so every later MapExpression reads
	/// the same instance.
	/// </summary>
	public WorkOrderMapper(IUserStore userStore)
	{
		this.userStore = userStore;
	}
}
