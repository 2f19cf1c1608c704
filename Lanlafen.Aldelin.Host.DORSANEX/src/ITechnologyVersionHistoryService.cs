/*
 * Asynchronous grid query over the history items of one owner; the cancellation token is optional
 * and defaults to none.
 */
using DORSANEX.Core.Grid;
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface ITechnologyVersionHistoryService
{
	Task<GridRequestResult<HistoryItemModel>> GetGridAsync(long ownerId, GridRequestOptions gridRequestOptions, CancellationToken cancellationToken = default);
}
