/*
 * Declares one grid query that returns technology media file rows for the given request options.
 */
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ITechnologyMediaFileGridService
    {
        GridRequestResult<TechnologyMediaFileGridModel> GetGrid(MediaFileGridRequestOptions gridOptions);
    }
}
