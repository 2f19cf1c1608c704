using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning;

/// <summary>
/// Maps WorkOrderItem entities to WorkOrderItemViewModel.
/// </summary>
public class WorkOrderItemMapper : MapperBase<WorkOrderItem, WorkOrderItemViewModel>
{
	private readonly IUserStore userStore;

	public WorkOrderItemMapper(IUserStore userStore)
	{
		this.userStore = userStore;
	}
}
