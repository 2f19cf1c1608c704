/*
 * Returns one owner's history items as a grid result shaped by request options.
 */
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IHistoryService
{
    GridRequestResult<HistoryItemModel> GetGrid(long ownerId, GridRequestOptions gridRequestOptions);
}
