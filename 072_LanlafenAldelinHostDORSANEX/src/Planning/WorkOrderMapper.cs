using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning;

/// <summary>
/// Maps WorkOrder entities to WorkOrderViewModel.
/// </summary>
public class WorkOrderMapper : MapperBase<WorkOrder, WorkOrderViewModel>
{
	private readonly IUserStore userStore;

	public WorkOrderMapper(IUserStore userStore)
	{
		this.userStore = userStore;
	}
}
